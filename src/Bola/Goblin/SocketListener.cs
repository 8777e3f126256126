using System;
using System.Net.Sockets;
using System.Text;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

namespace Bola.Goblin
{
    /// <summary>
    /// Class that wraps a thread that listens on a particular network stream for responses.
    /// Class wraps a table of responses keyed by transaction and associates it with the socket.
    /// </summary>
    public class SocketListener: BaseThread
    {
        #region Constructor
        /// <summary>
        /// Constructor.  Initilizing members and starting the listener thread.
        /// </summary>
        /// <param name="socket">The socket this listener will be listening for responses on</param>
        public SocketListener( Socket socket )
        {
            this.socket = socket;
            socketStream = new NetworkStream( this.socket );
            reader = new BinaryReader( socketStream );
            transactionResults = new Dictionary<int, string>();
            Start();
        }
        #endregion

        static int requestCount = 0;       

        #region GetMessage        
        /// <summary>
        /// Returns the reply for transactionID once and removes it, or returns null if it has not
        /// arrived yet. The dictionary is shared with the listener thread.
        /// </summary>
        public string GetMessage(Int32 transactionID)
        {
            string response = null;
            if( transactionResults.ContainsKey(transactionID) )
            {  
                transactionResults.TryGetValue(transactionID, out response);
                transactionResults.Remove(transactionID); //Removes message from the queue.
                return response;
            }
            return null;
        }
        #endregion

		#region RemoveMessage
		public void RemoveMessage(Int32 transactionID)
			{
			if ( transactionResults.ContainsKey( transactionID ) )
				{
				transactionResults.Remove( transactionID ); //Removes message from the queue.
                }
            }
        #endregion

        #region RunThread
        /// <summary>
        /// Main Run function.
        /// </summary>
        public override void RunThread()
        {
            while (socket.Connected)
            {
                XmlDocument xmlDoc = new XmlDocument();
                // Setting the resolver to null stops the reply from pulling in external DTDs or
                // entities.
                xmlDoc.XmlResolver = null;
                string returnValue;
                StringBuilder stringBuffer = new StringBuilder();


                if (socketStream.CanRead)
                {
                    Byte[] readBuffer = new Byte[1024];
                    Int32 numberOfBytesRead = 0;

                    // A reply is taken to be everything read until the stream has no more data
                    // waiting, so a reply split across a pause becomes two parts, and two replies
                    // sent together become one.
                    do
                    {
                        numberOfBytesRead = socketStream.Read(readBuffer, 0, readBuffer.Length);
                        // Bytes are decoded as ASCII, so any non-ASCII byte turns into '?'.
                        stringBuffer.AppendFormat("{0}", Encoding.ASCII.GetString(readBuffer, 0, numberOfBytesRead));
                    }while (socketStream.DataAvailable && socket.Connected);
                }
                else
                {
                    Debug.Log("SocketListener: Read Error");
                }

                returnValue = stringBuffer.ToString();

                // A partial or malformed reply throws here and ends the loop.
                xmlDoc.LoadXml( returnValue );

                XmlNode root = xmlDoc.DocumentElement;
                Int32 transaction = Convert.ToInt32( root.Attributes[ "transaction" ].Value );

                // Add throws if the same transaction number arrives twice before it is collected.
                transactionResults.Add( transaction, returnValue );
            }
        }
        #endregion

        

        #region variables
        Dictionary<int, string>         transactionResults;

        Socket                          socket;
        NetworkStream                   socketStream;
        BinaryReader                    reader;

        #endregion
    }
}
