using System;
using System.Net.Sockets;
using System.IO;
using System.Text;

/// <summary>Wraps a Connection to a Gamebots maze server (using the .maze protocol).</summary>
internal class Connection
{
    protected internal TcpClient sock;
    protected internal StreamReader br;
    
    /// <summary>Creates a connection to the Gamebots maze game server.</summary>
    /// <remarks>Creates a connection to the Gamebots maze game server that sits on the given host listening to port 3001.</remarks>
    public Connection(System.String server)
    {
        // Port 3001 is fixed; only the host varies, and the TcpClient constructor connects
        // immediately, so a failed connect throws from here.
        sock = new TcpClient(server, 3001);
        // Lines are decoded as UTF-8 from the raw socket stream.
        br = new StreamReader(sock.GetStream(), Encoding.UTF8);
    }

    /// <summary>Read a single line from the server.</summary>
    /// <returns>The line read.
    /// </returns>
    public virtual System.String readLine()
    {
        // br is only null if a caller clears it, because the constructor always sets it.
        if (br != null)
            return br.ReadLine();
        else
        {
            System.Console.WriteLine("Error reading from connection!");
            // Callers get an empty string here, but null from ReadLine at end of stream, so both
            // must be handled.
            return "";
        }
    }
    
    /// <summary>Close the connection to the server.</summary>
    public virtual void  close()
    {			
        // The socket is closed before the reader, and neither call is guarded, so a second close
        // or a partial setup can throw.
        sock.Close();
        br.Close();
    }
}
