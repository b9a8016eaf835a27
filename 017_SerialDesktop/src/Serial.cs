/*
 * Wraps a DBComm RS232 port behind properties that use plain ints, floats and one-letter parity
 * strings, and forwards output and input calls to it. Both constructors create the port and then
 * call SharedNew, which builds the event sender array, sets thresholds and subscribes to the
 * port's comm event. Port events are passed on as OnCom only while EnableOnComm is true. Dispose
 * drops subscribers, closes the port if it is open, and then disposes it.
 */
using System;
using DBComm;

namespace SerialDesktop
{
	public class Serial : System.IDisposable
	{
		private RS232 port;
		/// <summary>
		/// Passed as the sender of every OnCom raise: an array holding this wrapper and the text
		/// "OnCom", built once in SharedNew.
		/// </summary>
		private object[] eventObject; 
		
		public event EventHandler OnCom;  
		/// <summary>
		/// False by default, so port_OnComm ignores every port event until a caller sets it true;
		/// EventType also stays null until then.
		/// </summary>
		public bool EnableOnComm=false;

        public Serial()
        {
            port = new RS232();
            
			port.BaudRate = RS232.BaudRates.baud9600;
			SharedNew();
        }

		/// <summary>
		/// Values go through the property setters below, so Parity keys on its first letter and a
		/// StopBits of 1.5 is stored as 3.
		/// </summary>
		public Serial( int Port,int BitRate,string Parity,int DataBits,float StopBits)
		{
	        port = new RS232();

                CommPort=Port;
                this.BitRate=BitRate;
                this.Parity=Parity;
                this.DataBits=DataBits;
                this.StopBits=StopBits;
				
				SharedNew();
		}

		private void SharedNew()
		{
			eventObject=new object[] {this,"OnCom"};

			port.ReceiveThreshold=1;
			port.SendThreshold=1;
			port.InputLength=0;
		
			port.OnComm +=new RS232.OnCommEventHandler(port_OnComm);
		}

		public double DLLVersion
		{
			get
			{
				return (1);
			}
		}
			
		//output methods

		public void Output(string String)
		{
			port.Output(String);
		}

		public void Output(byte[] buffer)
		{
			port.Output(buffer);
		}
		
		// Properties
		public int CommPort
		{
			get
			{
				return port.CommPort;
			}
			set
			{
				port.CommPort=value;
			}
		}
		public int BitRate
		{
			get
			{
				return (int)port.BaudRate;
			}
			set
			{
                port.BaudRate=(RS232.BaudRates)value;
			}
		}
		public bool CD
		{
			get
			{
                return (port.CDHolding);
			}
		}
		public bool CTS
		{
			get
			{
                return (port.CTSHolding);
			}
		}
		/// <summary>
		/// This property and XonXoffHandshaking share port.Handshaking, so setting one true
		/// replaces the other mode. Setting either false turns off all handshaking, even when the
		/// other mode was the active one.
		/// </summary>
		public bool CTSHandshaking
		{
			set
			{
				if(value==true)
					port.Handshaking=RS232.Handshakes.hardwareCTSonly;
				else
					port.Handshaking=RS232.Handshakes.NoHandshaking;
			}
			get
			{
				return(port.Handshaking==RS232.Handshakes.hardwareCTSonly);
			}
		}

		public bool XonXoffHandshaking
		{
			set
			{
				if(value==true)
                    port.Handshaking=RS232.Handshakes.XonXoff;
				else
					port.Handshaking=RS232.Handshakes.NoHandshaking;
			}
			get
			{
                return (port.Handshaking == RS232.Handshakes.XonXoff);
			}
		}
		public int DataBits
		{
			get
			{
                return ((int)port.DataSize);
			}
			set
			{
				port.DataSize=(RS232.DataSizes)value;
			}
		}
		public bool DSR
		{
			get
			{
                return port.DSRHolding;
			}
		}
		public bool DTREnable
		{
			get
			{
                return port.DTREnable;
			}
			set
			{
                port.DTREnable=value;
			}
		}
		public int InBufferCount
		{
			get
			{
                return port.InBufferCount;
			}
		}
		public byte[] InputArray()
		{
            return port.InputBytes;
		}
		public string InputString()
		{
			return port.Input;
		}

		public int MaxInputLen
		{
			get
			{
                return port.InBufferSize;
			}
			set
			{
                port.InBufferSize=value;
			}
		}
		public int MaxOutputLen
		{
			get
			{
                return port.OutBufferSize;
			}
			set
			{
                port.OutBufferSize=value;
			}
		}

		public string Parity
		{
			get
			{
                // Returns the first letter of the enum name, e.g. Even gives "E" and NoParity
                // gives "N". The setter lowercases the first character, leaves parity unchanged
                // for an unknown letter, and throws on an empty string.
                return (port.Parity.ToString()[0].ToString());
			}
			set
			{
				switch(value.ToLower()[0])
				{
                    case 'e': port.Parity = RS232.Parities.Even; break;
                    case 'n': port.Parity = RS232.Parities.NoParity; break;
                    case 'm': port.Parity = RS232.Parities.Mark; break;
                    case 'o': port.Parity = RS232.Parities.Odd; break;
                    case 's': port.Parity = RS232.Parities.Space; break;
					default: break;
				}			
			}
		}
		/// <summary>
		/// Name of the last port event received while EnableOnComm was true.
		/// </summary>
		public string EventType
		{
			get
			{
				return(eventType);
			}
		}

		public bool RTSEnable
		{
			get
			{
                return port.RTSEnable;
			}
			set
			{
                port.RTSEnable=value;
			}
		}
		public float StopBits
		{
			get
			{
                // The StopBit value 3 stands for 1.5 stop bits, so the getter turns 3 into 1.5 and
                // the setter turns 1.5 into 3. Other setter values are truncated to an int, so 2.0
                // becomes 2.
                float b=(int)port.StopBit;
				if (b==3)
					b=(float)1.5;
				return (b);
			}
			set
			{
				if (value==1.5)
					value=3;
                port.StopBit=(RS232.StopBits)((int)value);
			}
		}
		public int TimeOut
		{
			get
			{
                return port.Timeout;
			}
			set
			{
                port.Timeout=value;
			}
		}
		public int CommID
		{
			get
			{
                return port.CommID;
			}
		}
		public bool PortOpen 
		{
			get
			{
                return port.PortOpen;
			}
			set
			{
                port.PortOpen=value;
			}
		}

		public void  Dispose()
		{
			// Handlers are dropped first, and the port is closed only if it is open before it is
			// disposed.
			OnCom=null;
            if (port.PortOpen==true)
                port.PortOpen=false;
            port.Dispose();
		}
		private string eventType;
		private void port_OnComm(object sender,CommEventArgs e)
		{
			if (EnableOnComm)
			{
                // EventType is set before OnCom is raised, so handlers that read it see the
                // current event; handlers get eventObject as the sender and null as the arguments.
                eventType=e.Event.ToString();
                if (OnCom!=null)
                    OnCom(eventObject,null);
			}
		}
	}
}
