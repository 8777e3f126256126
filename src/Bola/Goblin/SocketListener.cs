using System;
using System.Net.Sockets;
using System.Text;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Text.RegularExpressions;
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
            transactionResults = new ConcurrentDictionary<int, string>();
            Start();
        }
        #endregion

        static int requestCount = 0;       

        #region GetMessage        
        /// <summary>
        /// Returns the reply for transactionID once and removes it, or returns null if it has not
        /// arrived yet. The dictionary is shared with the listener thread, so it is a concurrent one.
        /// </summary>
        public string GetMessage(Int32 transactionID)
        {
            string response = null;
            if( transactionResults.ContainsKey(transactionID) )
            {  
                transactionResults.TryGetValue(transactionID, out response);
                transactionResults.TryRemove(transactionID, out response); //Removes message from the queue.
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
				transactionResults.TryRemove( transactionID, out _ ); //Removes message from the queue.
                }
            }
        #endregion

        #region RunThread
        /// <summary>
        /// Main Run function.
        /// </summary>
        public override void RunThread()
        {
            // What is read after the end of one reply is the start of the next, so it is kept.
            StringBuilder stringBuffer = new StringBuilder();
            while (socket.Connected)
            {
                XmlDocument xmlDoc = new XmlDocument();
                // Setting the resolver to null stops the reply from pulling in external DTDs or
                // entities.
                xmlDoc.XmlResolver = null;
                string returnValue;
                int replyLength = -1;


                if (socketStream.CanRead)
                {
                    Byte[] readBuffer = new Byte[1024];
                    Int32 numberOfBytesRead = 0;

                    // Reading goes on until the buffer holds a whole reply, however it was split;
                    // a reply read with it waits in the buffer for the next turn.
                    while ((replyLength = ReplyLength(stringBuffer.ToString())) < 0)
                    {
                        numberOfBytesRead = socketStream.Read(readBuffer, 0, readBuffer.Length);
                        // The server has closed the connection.
                        if (numberOfBytesRead == 0) return;
                        // Bytes are decoded as ASCII, so any non-ASCII byte turns into '?'.
                        stringBuffer.AppendFormat("{0}", Encoding.ASCII.GetString(readBuffer, 0, numberOfBytesRead));
                    }
                }
                else
                {
                    Debug.Log("SocketListener: Read Error");
                }

                returnValue = stringBuffer.ToString(0, replyLength);
                stringBuffer.Remove(0, replyLength);

                // A malformed reply throws here and ends the loop.
                xmlDoc.LoadXml( returnValue );

                XmlNode root = xmlDoc.DocumentElement;
                Int32 transaction = Convert.ToInt32( root.Attributes[ "transaction" ].Value );

                // A transaction number that arrives twice before it is collected keeps the later reply.
                transactionResults[ transaction ] = returnValue;
            }
        }

        /// <summary>
        /// The length of the first whole reply in text, or -1: after any XML declaration, a reply
        /// ends where its root element closes, as "<Root .../>" or "<Root ...>...</Root>".
        /// </summary>
        static int ReplyLength(string text)
        {
            Match reply = Regex.Match(text, @"^\s*(<\?.*?\?>\s*)?<(\w+)[^>]*?(/>|>.*?</\2\s*>)", RegexOptions.Singleline);
            return reply.Success ? reply.Index + reply.Length : -1;
        }
        #endregion

        

        #region variables
        ConcurrentDictionary<int, string> transactionResults;

        Socket                          socket;
        NetworkStream                   socketStream;
        BinaryReader                    reader;

        #endregion
    }
}
