// Stands in for the DBComm serial library over System.IO.Ports.SerialPort; port n is the device named in the environment variable DBCOMM_PORT<n>, else COM<n>.
using System;
using System.IO.Ports;
using System.Threading;

namespace DBComm
{
	public class RS232 : IDisposable
	{
		// the values are those of the System.IO.Ports enums, so each casts across
		public enum BaudRates { baud9600 = 9600 }
		public enum Handshakes { NoHandshaking, XonXoff, hardwareCTSonly }
		public enum DataSizes { bits5 = 5, bits6, bits7, bits8 }
		public enum Parities { NoParity, Odd, Even, Mark, Space }
		public enum StopBits { one = 1, two, onePointFive }
		public enum CommEvents { Receive, Send }

		public delegate void OnCommEventHandler(object sender, CommEventArgs e);
		public event OnCommEventHandler OnComm;

		// OnComm reports Receive when at least ReceiveThreshold bytes wait, and Send when fewer
		// than SendThreshold bytes of an Output are left to send; 0 turns the event off.
		public int ReceiveThreshold;
		public int SendThreshold;
		// the most bytes Input and InputBytes take at once; 0 takes all that wait
		public int InputLength;

		private SerialPort sp = new SerialPort();
		private int commPort;
		private Thread watcher;
		private bool sending;

		public RS232()
		{
			CommPort = 1;
		}

		public int CommPort
		{
			get { return commPort; }
			set
			{
				string name = Environment.GetEnvironmentVariable("DBCOMM_PORT" + value);
				sp.PortName = name != null ? name : "COM" + value;
				commPort = value;
			}
		}

		public bool PortOpen
		{
			get { return sp.IsOpen; }
			set
			{
				if (value)
				{
					sp.Open();
					watcher = new Thread(new ThreadStart(Watch));
					watcher.IsBackground = true;
					watcher.Start();
				}
				else
				{
					watcher = null;
					sp.Close();
				}
			}
		}

		// SerialPort does not show its handle: the port number stands for it while open, else -1
		public int CommID
		{
			get { return sp.IsOpen ? commPort : -1; }
		}

		public BaudRates BaudRate
		{
			get { return (BaudRates)sp.BaudRate; }
			set { sp.BaudRate = (int)value; }
		}

		public Handshakes Handshaking
		{
			get { return (Handshakes)sp.Handshake; }
			set { sp.Handshake = (Handshake)value; }
		}

		public DataSizes DataSize
		{
			get { return (DataSizes)sp.DataBits; }
			set { sp.DataBits = (int)value; }
		}

		public Parities Parity
		{
			get { return (Parities)sp.Parity; }
			set { sp.Parity = (System.IO.Ports.Parity)value; }
		}

		public StopBits StopBit
		{
			get { return (StopBits)sp.StopBits; }
			set { sp.StopBits = (System.IO.Ports.StopBits)value; }
		}

		public bool DTREnable
		{
			get { return sp.DtrEnable; }
			set { sp.DtrEnable = value; }
		}

		public bool RTSEnable
		{
			get { return sp.RtsEnable; }
			set { sp.RtsEnable = value; }
		}

		public bool CDHolding
		{
			get { return sp.CDHolding; }
		}

		public bool CTSHolding
		{
			get { return sp.CtsHolding; }
		}

		public bool DSRHolding
		{
			get { return sp.DsrHolding; }
		}

		public int Timeout
		{
			get { return sp.ReadTimeout; }
			set
			{
				sp.ReadTimeout = value;
				sp.WriteTimeout = value;
			}
		}

		public int InBufferSize
		{
			get { return sp.ReadBufferSize; }
			set { sp.ReadBufferSize = value; }
		}

		public int OutBufferSize
		{
			get { return sp.WriteBufferSize; }
			set { sp.WriteBufferSize = value; }
		}

		public int InBufferCount
		{
			get { return sp.BytesToRead; }
		}

		public byte[] InputBytes
		{
			get
			{
				int count = sp.BytesToRead;
				if (InputLength > 0 && count > InputLength)
					count = InputLength;
				byte[] buffer = new byte[count];
				int done = 0;
				while (done < count)
					done += sp.Read(buffer, done, count - done);
				return buffer;
			}
		}

		public string Input
		{
			get { return sp.Encoding.GetString(InputBytes); }
		}

		public void Output(string text)
		{
			sp.Write(text);
			sending = true;
		}

		public void Output(byte[] buffer)
		{
			sp.Write(buffer, 0, buffer.Length);
			sending = true;
		}

		public void Dispose()
		{
			watcher = null;
			sp.Dispose();
		}

		// SerialPort.DataReceived is never raised under Mono, so a thread watches the port
		// until PortOpen is set to false.
		private void Watch()
		{
			int seen = 0;
			try
			{
				while (watcher == Thread.CurrentThread)
				{
					int count = sp.BytesToRead;
					if (ReceiveThreshold > 0 && count > seen && count >= ReceiveThreshold)
						Raise(CommEvents.Receive);
					seen = count;
					if (sending && sp.BytesToWrite < SendThreshold)
					{
						sending = false;
						Raise(CommEvents.Send);
					}
					Thread.Sleep(10);
				}
			}
			catch (InvalidOperationException)
			{
				// the port was closed while the thread looked at it
			}
		}

		private void Raise(CommEvents e)
		{
			if (OnComm != null)
				OnComm(this, new CommEventArgs(e));
		}
	}
}
