using System.Text;
using System.Net.Sockets;
using System.IO;

namespace UTRemoteBot
{
    /// <summary>
    /// The setup and read connection to the server that provides the information about the map 
    /// the bot is going to be exploring.
    /// </summary>
    /// <remarks>
    /// Its job is to connect, read and pass on information to UTMap.
    /// </remarks>
    public class UTVisConnection
    {
        /// <summary>
        /// Null until Connect succeeds.
        /// </summary>
        private TcpClient sock;
        /// <summary>
        /// Reads the map dump line by line.
        /// </summary>
        private StreamReader br;
        /// <summary>
        /// Host name passed to TcpClient.
        /// </summary>
        private string server;
        /// <summary>
        /// 3001 as used by RemoteBot.
        /// </summary>
        private int port;
        /// <summary>
        /// Used for error output.
        /// </summary>
        private TextWriter outputWriter;
        /// <summary>
        /// Errors are printed only when this is above None.
        /// </summary>
        private OutputLevel outputLevel;

        /// <summary>
        /// Returns whether this communicator is actually connected.
        /// </summary>
        internal bool IsConnected
        {
            // True once a socket exists, even if the remote end has since closed.
            get
            {
                // Only checks that a socket has been created.
                return !(sock == null);
            }
        }

        /// <summary>
        /// The overall constructor for the UTVisConnection class.
        /// </summary>
        internal UTVisConnection(string server, int port, TextWriter outputWriter, OutputLevel outputLevel)
        {
            // No connection is made here.
            this.server = server;
            // The port is stored until Connect.
            this.port = port;
            // Stored for error output.
            this.outputWriter = outputWriter;
            // Stored for error output.
            this.outputLevel = outputLevel;
        }

        /// <summary>
        /// Connects to the server over TCP and opens a reader on the stream.
        /// </summary>
        internal int Connect()
        {
            // Only SocketException is caught. Other exceptions reach the caller.
            try
            {
                // Connects synchronously and blocks.
                sock = new TcpClient(server, port);
                // The reader decodes the stream as UTF-8.
                br = new StreamReader(sock.GetStream(), Encoding.UTF8);
            }
            catch (SocketException e)
            {
                // Reports the socket error.
                if (outputLevel > OutputLevel.None)
                    outputWriter.WriteLine("The Connection Could Not Be Established:\n" + e.Message);
                // -1 is the failure code that RemoteBot checks for.
                return -1;
            }

            // Checks the reader before reporting success.
            if (br == null)
                return -1;

            // Any value other than -1 counts as success.
            return 1;
        }

        /// <summary>
        /// Reads a line from the open stream and returns it as a string, or returns an empty string
        /// if no line could be read.
        /// </summary>
        internal virtual string ReadLine()
        {
            // br.ReadLine returns null at the end of the stream. ParseVisInfo treats both null and
            // "" as the end.
            if (br != null)
                return br.ReadLine();
            else
            {
                // Reports that there is no reader.
                if (outputLevel > OutputLevel.None)
                    outputWriter.WriteLine("Error reading from connection!");

                // An empty string also ends map parsing.
                return "";
            }                
        }

        /// <summary>
        /// Performs the disconnection from the host.
        /// </summary>
        internal virtual void Disconnect()
        {
            // Throws if Connect never succeeded, because sock is then null.
            sock.Close();
            // Closes the reader.
            br.Close();
        }
    }
}
