using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using UnityEngine;
using Bola.Goblin;

namespace Bola.Goblin
{
    /// <summary>
    /// BOLA client - Unity Client
    /// This is the Unity client that establishes contact with the actual goal planner through BolaServer.
    /// </summary>
    public class BolaClient : MonoBehaviour
    {
        private string url;
        private int portNumber;
        private Socket socket;
        /// <summary>
        /// Static, so every client shares one id counter; each request takes the next id, and its
        /// reply is read back under that same id.
        /// </summary>
        private static int transactionID = 0;
        private Dictionary<string, GameObject> registeredObjects;

        public SocketListener socketListener;
        public ExecutionManager executionManager;

        public void Initialize(string url, int portNumber)
        {
            this.registeredObjects = new Dictionary<string, GameObject>();
            this.url = url;
            this.portNumber = portNumber;
            transactionID = 0;

            Connect();
        }

        /*
         * Shuts down the planner and returns to IdlePlanner mode.
         */
        public IEnumerator AbortPlan() {
            // Build the Xml Document using the message given
            // <AbortPlanReport transaction=#>
            int thisID = transactionID++;
            XmlDocument xml = new XmlDocument();
            xml.LoadXml("<AbortPlanReport transaction=\"" + thisID + "\"></AbortPlanReport>");

            SendToServer(xml);

            // Ignore the Abort Plan Response
            string answer = null;
            while (answer == null)
            {
                yield return null;
                answer = socketListener.GetMessage(thisID);
            }

            socketListener.RemoveMessage(thisID);

            //Update the Planner up time...
            Frame.plannerUp = Time.time;
        }

        /*
         * Establishes a connection to the BolaServer. 
         */
        public void Connect()
        {
            // Only the first resolved address is used. The socket is IPv4, so that address must be
            // IPv4.
            IPAddress[] ipAddress = Dns.GetHostAddresses(url);
            IPEndPoint hostEP = new IPEndPoint(ipAddress[0], portNumber);
            socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            // Retries without any delay and swallows errors, so Initialize blocks the calling
            // thread until the server accepts.
            while (!socket.Connected)
            {
                try
                {
                    socket.Connect(hostEP);
                }
                catch (Exception)
                {
                }
            }

            //compile a socketListener
            socketListener = new SocketListener(socket);
        }

        /*
         * Destroys the connection with BolaServer
         */
        public void Disconnect()
        {
            // Errors during shutdown are ignored, so quitting goes ahead even if the socket is
            // already gone.
            try
            {
                if (socket.Connected)
                {
                    socket.Disconnect(true);
                }

                //kill the socketListenerThread
                socketListener.Abort();
            }
            catch (Exception)
            {
            }
        }

        void OnApplicationQuit()
        {
            ManagePlanner.KillPlanner();
            Disconnect();
        }

        /*
         * Converts a GetPlan object (from our utilities) to a String containing XML 
         * that can be sent directly to the BOLA server
         */
        public IEnumerator GetPlan(GetPlanRequest request)
        {
            int thisID = transactionID++;
            // Serialize the GetPlanRequest
            XmlDocument xml = request.WriteXml(thisID);
            SendToServer(xml);

            // Receive the plan
            dirtyMenu.setMenu(MenuState.loading);
            string answer = null;
            while (answer == null)
            {
                yield return null;
                answer = socketListener.GetMessage(thisID);
            }

            socketListener.RemoveMessage(thisID);

            // Convert the message from XML to a .NET object
            xml = new XmlDocument();
            // With the resolver set to null, no external DTDs or entities are fetched while the
            // planner's reply is parsed.
            xml.XmlResolver = null;
            xml.LoadXml(answer);
            Plan plan = new Plan(xml);
            executionManager.SetPlan(plan);
        }

        public IEnumerator ReportCompletedAction(BolaAction action)
        {
            int thisID = transactionID++;
            XmlDocument xml = action.WriteXml(thisID);
            SendToServer(xml);

            // Ignore the response
            string answer = null;
            while (answer == null)
            {
                yield return null;
                answer = socketListener.GetMessage(thisID);
            }

            socketListener.RemoveMessage(thisID);
        }

        protected void HandleUnrecognizedMessage(string message)
        {
        }

        public void RegisterNamedObject(string name, GameObject gameObject)
        {
            // Dictionary.Add throws if the same name is registered twice.
            this.registeredObjects.Add(name,gameObject);
        }

        public void SendToServer(XmlDocument xml)
        {
            StringWriter sw = new StringWriter();
            XmlTextWriter xw = new XmlTextWriter(sw);
            xml.WriteTo(xw);
            string rString = sw.ToString();
            // Messages end with a newline, which presumably delimits them for the server. ASCII
            // encoding turns any non-ASCII character into '?'.
            SendToServer(rString);
        }

        public void SendToServer(string message)
        {
            byte[] data = new byte[1024];

            // Send failures are only written to the console, so the coroutine that sent the
            // request will still wait for a reply.
            try
            {
                // Encode the data string into a byte array.
                byte[] msg = Encoding.ASCII.GetBytes(message + "\n");

                // Send the data through the socket.
                int bytesSent = socket.Send(msg);
            }
            catch (ArgumentNullException ane)
            {
                Console.WriteLine("ArgumentNullException : {0}", ane.ToString());
            }
            catch (SocketException se)
            {
                Console.WriteLine("SocketException : {0}", se.ToString());
            }
            catch (Exception e)
            {
                Console.WriteLine("Unexpected exception : {0}", e.ToString());
            }
        }

        public IEnumerator SetProblem(string problemName)
        {
            int thisID = transactionID++;
            XmlDocument xml = new XmlDocument();
            xml.LoadXml("<SetProblemRequest transaction=\"" + thisID + "\"></SetProblemRequest>");

            XmlElement problem = xml.CreateElement("problem");
            problem.InnerText = problemName;
            xml.DocumentElement.AppendChild(problem);

            SendToServer(xml);

            // Get the response
            string answer = null;
            while (answer == null)
            {
                yield return null;
                answer = socketListener.GetMessage(thisID);
            }

            socketListener.RemoveMessage(thisID);
        }
    }
}
