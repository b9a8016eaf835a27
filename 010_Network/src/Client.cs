/*
 * Wraps TcpClient and TcpListener for simple TCP use. Client resolves host names to address
 * strings, connects by a parsed IP and port, and exposes the connection's stream. Server binds a
 * listener that must be started before Accept or Pending, and hands back raw TcpClient objects.
 * Both close their socket in Dispose.
 */
using System;
using System.Net;
using System.IO;
using System.Net.Sockets;

namespace Network
{
	public class Client : System.IDisposable
	{
		private TcpClient client;
		public double DLLVersion
		{
			get
			{
				return 1.0;
			}
		}

		public Client()
		{
			client = new TcpClient();
		}

		public string[] GetIP(string Host)
		{

			IPHostEntry hostEntry = Dns.GetHostByName(Host);
			
			// Holds one string per resolved address, in resolver order; a lookup with no addresses
			// gives an empty array.
			string[] returnvalue = new string[hostEntry.AddressList.Length];
			
			for (int i = 0; i < returnvalue.Length; i++)
			{
				returnvalue[i] = hostEntry.AddressList[i].ToString();
			}
			
			return returnvalue;
		}
		
		public string GetIP2(string Host)
		{
			IPHostEntry hostEntry = Dns.GetHostByName(Host);
			// Only the first resolved address is returned.
			return hostEntry.AddressList[0].ToString();
			
		}

		public void Connect(string IP, int Port)
		{
			client.Connect(IPAddress.Parse(IP), Port);

		}

		public Stream GetStream()
		{
			return client.GetStream();
		}

		public bool DataAvailable()
		{
			// GetStream needs a connected client, so call Connect before polling this.
			NetworkStream stream = client.GetStream();
			return stream.DataAvailable;
		}
		
		public System.Net.Sockets.TcpClient Value
		{
			get
			{
				return client;
			}
			set
			{
				client = value;
			}
		}
		
		public void Close()
		{
			client.Close();
		}

        public void Dispose()
        {
            if (client != null)
            {
                client.Close();
            }
        }
	}
		public class Server : System.IDisposable
	{
		private TcpListener server;

		public Server(int Port)
		{
			server = new TcpListener(Port);
		}

		public Server(string IP, int Port)
		{
			server = new TcpListener(IPAddress.Parse(IP), Port);
		}
		
		public TcpClient Accept()
		{
			return server.AcceptTcpClient();
		}
		
		public bool Pending
		{
			get
			{
				bool pending = server.Pending();
				return pending;
			}
		}
		
		public void Start()
		{
			server.Start();
		}
		
		public void Stop()
		{
			server.Stop();
		}
		
		public string HostName()
		{
			return Dns.GetHostName();
		}

        public void Dispose()
        {
            if (server != null)
            {
                server.Stop();
            }
        }
    }
	
}
