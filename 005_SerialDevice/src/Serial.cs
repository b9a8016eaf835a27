using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.VisualBasic;

namespace SerialDevice {
    public class Serial: IDisposable {

        #region DLL Imports
        [DllImport("Coredll")]
        static extern int GetCommState(int hCommDev, ref DCB DCB);

        [DllImport("Coredll")]
        static extern int PurgeComm(int hFile, int dwFlags);

        [DllImport("Coredll")]
        static extern int SetCommState(int hFile, ref DCB DCB);

        [DllImport("Coredll")]
        static extern int SetCommTimeouts(int hFile, ref COMMTIMEOUTS CommTimeouts);

        [DllImport("Coredll")]
        static extern int SetupComm(int hFile, int dwInQueue, int dwOutQueue);

        [DllImport("Coredll")]
        static extern int EscapeCommFunction(int nCid, int nFunc);

        [DllImport("Coredll")]
        static extern int CloseHandle(int hObject);

        [DllImport("Coredll")]
        static extern int CreateFile(string FileName, int dwDesiredAccess,
            int dwShareMode, int SecurityAttributes, int dwCreationDisposition,
            int dwFlagsAndAttributes, int hTemplateFile);

        [DllImport("Coredll")]
        static extern int ReadFile(int hFile, byte[] Buffer, int nNumberOfBytesToRead,
            ref int NumberOfBytesRead, ref OVERLAPPED Overlapped);

        [DllImport("Coredll")]
        static extern int WriteFile(int hFile, byte[] Buffer, int nNumberOfBytesToWrite, 
            ref int NumberOfBytesWritten, ref OVERLAPPED Overlapped);

        [DllImport("Coredll")]
        static extern int GetCommModemStatus(int hFile, ref int ifunc);

        [DllImport("Coredll")]
        static extern int ClearCommError(int hFile, ref int lpErrors, ref COMSTAT lpStat);

        [DllImport("Coredll", EntryPoint="SetCommMask", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true)]
        static extern int SetCommMask(int handle, int dwEvtMask);

        [DllImport("Coredll", EntryPoint="WaitCommEvent", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true)]
        static extern int WaitCommEvent(int hFile, ref int lpEvtMask, IntPtr lpOverlapped);
        #endregion

        #region CSharp Events, Delegates
        private CommErrorEventHandler CommErrorEvent;

        private EventHandler OnComEvent;
        public event EventHandler OnCom {
            // Synchronized locks on this instance, so adding and removing handlers from different
            // threads cannot lose a subscription.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                OnComEvent = (EventHandler)Delegate.Combine(OnComEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                OnComEvent = (EventHandler)Delegate.Remove(OnComEvent, value);
            }
        }

        public event CommErrorEventHandler CommError {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                CommErrorEvent = (CommErrorEventHandler)Delegate.Combine(CommErrorEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                CommErrorEvent = (CommErrorEventHandler)Delegate.Remove(CommErrorEvent, value);
            }
        }
        #endregion

        #region Class Constants
        /// <summary>
        /// 0x80000000 does not fit in a signed int, so unchecked keeps the bit pattern as a
        /// negative value.
        /// </summary>
        const int GENERIC_READ = unchecked((int)0x80000000);
        const int GENERIC_WRITE = unchecked((int)0x40000000);

        const int OPEN_EXISTING = 3;
        const int INVALID_HANDLE_VALUE = -1;

        const int PURGE_TXCLEAR = 0x4;
        const int PURGE_RXCLEAR = 0x8;

        const byte EVEN = 2;
        const byte MARK = 3;
        const byte NONE = 0;
        const byte ODD = 1;
        const byte SPACE = 4;

        const int RATE_110 = 110;
        const int RATE_300 = 300;
        const int RATE_600 = 600;
        const int RATE_1200 = 1200;
        const int RATE_2400 = 2400;
        const int RATE_4800 = 4800;
        const int RATE_9600 = 9600;
        const int RATE_14400 = 14400;
        const int RATE_19200 = 19200;
        const int RATE_38400 = 38400;
        const int RATE_56000 = 56000;
        const int RATE_57600 = 57600;
        const int RATE_115200 = 115200;
        const int RATE_128000 = 128000;
        const int RATE_256000 = 256000;

        /// <summary>
        /// Modem status masks tested against GetCommModemStatus results.
        /// </summary>
        const int EV_RXCHAR = 1;
        const int CTS_ON = 16;
        const int DSR_ON = 32;
        const int RING_ON = 64;

        const int RLSD_ON = 128;

        const int FBINARY = 1;
        const int FPARITY = 2;
        const int FOUTXCTSFLOW = 4;
        const int FOUTXDSRFLOW = 8;
        const int FDTRCONTROL = 48;
        const int FDSRSENSITIVITY = 64;
        const int FTXCONTINUEONXOFF = 128;
        const int FOUTX = 256;
        const int FINX = 512;
        const int FERRORCHAR = 1024;
        const int FNULL = 2048;
        const int FRTSCONTROL = 12288;
        const int FABORTONOERROR = 16384;
        #endregion

        #region Private Variables
        int m_Handle;
        int m_Port;
        byte m_Parity;
        byte m_DataBits;
        byte m_StopBits;
        int m_BaudRate;
        int m_TXBufferSize;
        int m_RXBufferSize;
        int m_Timeout;
        byte[] m_RxBuffer;
        byte[] XOFF;
        byte[] XON;
        bool m_EnableOnComm;
        bool m_RTSEnable;
        bool m_DTREnable;
        bool m_EnableHardwareFlowcontrol;
        bool m_EnableSoftwareFlowcontrol;
        Thread ReadThread;
        object[] eventObject;
        #endregion


        /// <summary>
        /// DLL Version Information
        /// </summary>
        public double DLLVersion {
            get {
                return 2;
            }
        }

        /// <summary>
        /// Determine whether CTS controls transmission
        /// </summary>
        public bool CTSHandshaking {
            get {
                return m_EnableHardwareFlowcontrol;
            }
            set {
                m_EnableHardwareFlowcontrol = value;
                if (PortOpen) {
                    UpdateCommState(); //update on the fly
                }
            }
        }

        /// <summary>
        /// Enable or disable the OnCom event
        /// </summary>
        public bool EnableOnComm {
            get {
                return m_EnableOnComm;
            }
            set {
                m_EnableOnComm = value;
            }
        }

        /// <summary>
        /// The serial port speed.
        /// </summary>
        public int BitRate {
            get {
                return m_BaudRate;
            }
            set {
                // Only the listed standard rates are accepted. When the port is open, the new rate
                // is applied at once, which also purges pending data.
                if (value == RATE_110 | value == RATE_300 | value == RATE_600 | 
                        value == RATE_1200 | value == RATE_2400 | value == RATE_4800 | 
                        value == RATE_9600 | value == RATE_14400 | value == RATE_19200 | 
                        value == RATE_38400 | value == RATE_56000 | value == RATE_57600 | 
                        value == RATE_115200 | value == RATE_128000 | value == RATE_256000) {
                    m_BaudRate = value;
                    if (m_Handle != INVALID_HANDLE_VALUE) {
                        UpdateCommState();
                    }
                } else {
                    throw new Exception("Invalid serial port speed.");
                }
            }
        }

        /// <summary>
        /// The OS assigned Com-ID
        /// </summary>
        public int CommID {
            get {
                return m_Handle;
            }
        }

        /// <summary>
        /// The serial port number.
        /// </summary>
        public int CommPort {
            get {
                return m_Port;
            }
            set {
                bool PortWasOpen = false;
                if (m_Handle != INVALID_HANDLE_VALUE) {
                    PortWasOpen = true;
                }
                m_Port = value;
                if (m_Port < 1) {
                    throw new Exception("Invalid port number");
                }
                // When the port was open, it is closed and then reopened on the new number. This
                // path starts no reader thread and does not reapply the comm state.
                if (PortWasOpen) {
                    Close();
                }
                // Opening the port here both checks that the new port exists and is free, and
                // reopens it when it was already open. The port is opened for exclusive access
                // (share mode 0), so this fails when another handle holds it.
                m_Handle = CreateFile("COM" + m_Port.ToString() + ":", GENERIC_READ | GENERIC_WRITE, 0, 0, OPEN_EXISTING, 0, 0);
                if (m_Handle == INVALID_HANDLE_VALUE) {
                    throw new Exception("Port already is in use or is not available.");
                }
                // When the port was closed on entry, the probe handle is closed again at once. The
                // port is then left closed, but m_Port keeps the new number.
                if (!PortWasOpen) {
                    m_Handle = Close();
                }
            }
        }

        /// <summary>
        /// Number of data bits in each character.
        /// </summary>
        public int DataBits {
            get {
                return m_DataBits;
            }
            set {
                switch (value) {
                case 5:
                    m_DataBits = (byte)value;
                    break;
                case 6:
                    m_DataBits = (byte)value;
                    break;
                case 7:
                    m_DataBits = (byte)value;
                    break;
                case 8:
                    m_DataBits = (byte)value;
                    break;
                default:
                    throw new Exception("Invalid number of data bits.");
                }
                if (m_Handle != INVALID_HANDLE_VALUE) {
                    UpdateCommState();
                }
            }
        }

        /// <summary>
        /// The total number of received charaters that will be buffered.
        /// </summary>
        public int MaxInputLen {
            get {
                return m_RXBufferSize;
            }
            set {
                m_RXBufferSize = value;
            }
        }

        /// <summary>
        /// The total number of characters that can be transmitted.
        /// </summary>
        public int MaxOutputLen {
            get {
                return m_TXBufferSize;
            }
            set {
                m_TXBufferSize = value;
            }
        }

        /// <summary>
        /// The type of parity to use during I/O operations.
        /// </summary>
        public string Parity {
            get {
                string ParityRet = default(string);
                switch (m_Parity) {
                case EVEN:
                    ParityRet = "E";
                    break;
                case MARK:
                    ParityRet = "M";
                    break;
                case NONE:
                    ParityRet = "N";
                    break;
                case ODD:
                    ParityRet = "O";
                    break;
                case SPACE:
                    ParityRet = "S";
                    break;
                }
                return ParityRet;
            }
            set {
                // Only the first character matters and case is ignored, so "even" selects E. Null
                // or an empty string throws "Invalid parity."
                if (value != null && value.Length > 1) {
                    value = value.Substring(0, 1); //only look at the first character 
                }
                value = (value ?? "").ToUpper(); //force the value to uppercase

                string switchVar = value;
                if (switchVar == "E") {
                    m_Parity = EVEN;
                } else if (switchVar == "M") {
                    m_Parity = MARK;
                } else if (switchVar == "N") {
                    m_Parity = NONE;
                } else if (switchVar == "O") {
                    m_Parity = ODD;
                } else if (switchVar == "S") {
                    m_Parity = SPACE;
                } else {
                    throw new Exception("Invalid parity.");
                }
                if (m_Handle != INVALID_HANDLE_VALUE) {
                    UpdateCommState();
                }
            }
        }

        /// <summary>
        /// Determines whether the serial port is open.
        /// </summary>
        public bool PortOpen {
            get {
                bool PortOpenRet = false;
                if (m_Handle == INVALID_HANDLE_VALUE) {
                    PortOpenRet = false;
                } else {
                    PortOpenRet = true;
                }
                return PortOpenRet;
            }
            set {
                //determine if we're opening or closing the port
                if (value) {
                    Open();
                } else {
                    m_Handle = Close();
                    if (m_Handle == INVALID_HANDLE_VALUE) {
                        // The short sleep gives the reader thread time to see the closed handle
                        // and leave its loop before the reference to it is dropped.
                        Thread.Sleep(10);
                        ReadThread = null;
                    }
                }
            }
        }

        /// <summary>
        /// The total number of stop bits used to separate bits.
        /// </summary>
        public float StopBits {
            get {
                float StopBitsRet = 0;
                switch (m_StopBits) {
                case 0:
                    StopBitsRet = 1;
                    break;
                case 1:
                    StopBitsRet = 1.5f;
                    break;
                case 2:
                    StopBitsRet = 2;
                    break;
                }
                return StopBitsRet;
            }
            set {
                // Stored in DCB encoding: 0, 1 and 2 stand for 1, 1.5 and 2 stop bits.
                if (value == 1) {
                    m_StopBits = 0;
                } else if (value == 1.5) {
                    m_StopBits = 1;
                } else if (value == 2) {
                    m_StopBits = 2;
                } else {
                    throw new Exception("Invalid number of stop bits.");
                }
                if (m_Handle != INVALID_HANDLE_VALUE) {
                    UpdateCommState();
                }
            }
        }

        /// <summary>
        /// The timeout in milliseconds for serial reads
        /// </summary>
        public int Timeout {
            get {
                return m_Timeout;
            }
            set {
                m_Timeout = value;
                if (m_Handle != INVALID_HANDLE_VALUE) {
                    UpdateCommState();
                }
            }
        }

        /// <summary>
        /// Returns the Byte array come from the serial port.
        /// </summary>
        public byte[] InputArray() {
            byte[] InputRet = default(byte[]);
            byte[] data;

            if (m_RxBuffer != null) {
                data = new byte[m_RxBuffer.Length];
                // Locks on the reader thread object, so this needs the port to have been opened at
                // least once. Monitor.Enter throws ArgumentNullException while ReadThread is null.
                Monitor.Enter(ReadThread);
                m_RxBuffer.CopyTo(data, 0);
                // Reading takes the data: the buffer is cleared, so each byte is returned once.
                // Returns null when nothing is buffered.
                m_RxBuffer = null;
                Monitor.Exit(ReadThread);
                InputRet = data;
            }
            return InputRet;
        }

        /// <summary>
        /// Returns the String come from the serial port.
        /// </summary>
        public string InputString() {
            System.Text.ASCIIEncoding AENC = new System.Text.ASCIIEncoding();
            string InputStringRet = default(string);
            if (m_RxBuffer != null && m_RxBuffer.Length > 0) {
                byte[] data;
                Monitor.Enter(ReadThread);
                data = new byte[m_RxBuffer.Length];
                m_RxBuffer.CopyTo(data, 0);
                // Clears the buffer so the same bytes are not returned twice.
                m_RxBuffer = null;
                Monitor.Exit(ReadThread);
                // ASCII decoding turns bytes above 0x7F into '?'. Use InputArray for binary data.
                InputStringRet = AENC.GetString(data, 0, data.Length);
            } else {
                InputStringRet = "";
            }
            return InputStringRet;
        }

        #region Control Lines
        /// <summary>
        /// Function codes passed to EscapeCommFunction.
        /// </summary>
        private enum ControlLines {
            SetRTS =	3,
            ClearRTS =	4,
            SetDTR =	5,
            ClearDTR =	6
        }
        #endregion

        #region Private Structures
        private class OVERLAPPED {
            public int Internal;
            public int InternalHigh;
            public int Offset;
            public int OffsetHigh;
            public int hEvent;
        }

        private struct COMMTIMEOUTS {
            public int ReadIntervalTimeout;
            public int ReadTotalTimeoutMultiplier;
            public int ReadTotalTimeoutConstant;
            public int WriteTotalTimeoutMultiplier;
            public int WriteTotalTimeoutConstant;
        }

        private struct COMSTAT {
            public int fBitFields;
            public int cbInQue;
            public int cbOutQue;
        }

        /// <summary>
        /// Field order and sizes must match the native DCB layout, or GetCommState and SetCommState
        /// will misread the fields.
        /// </summary>
        private struct DCB {
            public int DCBlength;

            /// <remarks>
            /// Also unsigned, but can't avoid overflow in .NET.  Note that
            /// WinCE doesn't allow arbitrary bit rates.  Use the DTE's bit 
            /// rate, as long as it's a valid one.  Otherwise, unpredictable
            /// modem errors can result.
            /// </remarks>
            public int BitRate;

            /// <summary>
            /// All the flag bits of the structure.
            /// </summary>
            public int Bits;

            /// <summary>
            /// this member is reserved; do not use.
            /// </summary>
            public short wReserved;

            /// <remarks>
            /// Unsigned, but too large for .NET.
            /// </remarks>
            public short XonLim; //min number of free XX bytes in input buffer before XON sent

            /// <remarks>
            /// Unsigned, but too large for .NET.
            /// </remarks>
            public short XoffLim; //max number of free XX bytes in input buffer before XOFF sent

            /// <summary>
            /// Number of bits/byte
            /// </summary>
            /// <remarks>
            /// Unsigned, but will never be larger than 128.
            /// </remarks>
            public byte ByteSize;//number of data bits, 8 for typical size

            /// <summary>
            /// Parity scheme to use
            /// </summary>
            /// <remarks>
            /// Unsigned, but will never be larger than 128.
            /// </remarks>
            public byte Parity;//0-4 = no-odd,even,mark,space parity

            /// <summary>
            /// Number of stop bits used
            /// </summary>
            /// <remarks>
            /// Unsigned, but will never be larger than 128.
            /// </remarks>
            public byte StopBits;//0,1,2 = 1, 1.5, 2 stop bits

            /// <summary>
            /// Tx and Rx XON character
            /// </summary>
            /// <remarks>
            /// Unsigned, but will never be larger than 128.
            /// </remarks>
            public char XonChar;//Tx and Rx XON character byte, usually 0x11 (CTRL-Q)

            /// <summary>
            /// Tx and Rx XOFF character
            /// </summary>
            /// <remarks>
            /// Unsigned, but will never be larger than 128.
            /// </remarks>
            public char XoffChar;//Tx and Rx XOFF character byte, usually 0x13 (CTRL-S)

            /// <summary>
            /// Error character to use on parity error
            /// </summary>
            /// <remarks>
            /// Unsigned, but will never be larger than 128.
            /// </remarks>
            public char ErrorChar;//error replacement byte

            /// <summary>
            /// End of Transmission character
            /// </summary>
            /// <remarks>
            /// Unsigned, but will never be larger than 128.
            /// </remarks>
            public char EofChar;//end of file character byte

            /// <summary>
            /// Character used to signal an event.
            /// </summary>
            /// <remarks>
            /// Unsigned, but will never be larger than 128.
            /// </remarks>
            public char EvtChar;//used for WaitCommEvent

            /// <summary>
            /// this member is reserved; do not use.
            /// </summary>
            public short wReserved1;
        }

        private enum StopbitValue {
            STOPBITS_1,
            STOPBITS_15,
            STOPBITS_20
        }
        #endregion

        /// <summary>
        /// Open the port for communication.
        /// </summary>
        /// <returns>Boolean (True) iff successful</returns>
        private bool Open() {
            bool OpenRet = false;
            int res = 0;

            if (m_Port > 0)
            {
                // A port already held by this instance is closed first, so its handle is not
                // leaked by the reopen.
                if( m_Handle > 0 )
                {
                    Close();
                }
                m_Handle = CreateFile("COM" + m_Port.ToString() + ":",
                          GENERIC_READ | GENERIC_WRITE,
                          0,
                          0,
                          OPEN_EXISTING,
                          0,
                          0);
            
                if (m_Handle != INVALID_HANDLE_VALUE) {
                    ReadThread = new Thread(new ThreadStart(ReadThreadProc));
                    ReadThread.Start();
                    // Applies the stored speed, framing, flow control, buffer sizes and timeouts
                    // to the new handle. Setters called while the port was closed only stored
                    // their values.
                    UpdateCommState();
                    // The stored DTR and RTS flags (true by default) are driven onto the lines
                    // after opening. The DTREnable and RTSEnable setters store these flags.
                    if (m_DTREnable) {
                        DTREnable = true;
                    }
                    if (m_RTSEnable) {
                        RTSEnable = true;
                    }
                    // Clears any error state left on the port from before it was opened.
                    COMSTAT CS = new COMSTAT();
                    ClearCommError(m_Handle, ref res, ref CS);
                    OpenRet = true;
                } else {
                    OpenRet = false;
                }
            }
            return OpenRet;
        }

        /// <summary>
        /// Port reader thread execution method.
        /// </summary>
        private void ReadThreadProc() {
            byte[] RxBuffer;
            int dwRead;
            int success = -1;
            dwRead = 0;
            RxBuffer = new byte[m_RXBufferSize];

          try
          {
            // The loop runs until m_Handle becomes INVALID_HANDLE_VALUE. Setting PortOpen to false
            // is what stops this thread.
            while (m_Handle != INVALID_HANDLE_VALUE )
            {
              // The buffer only grows. If MaxInputLen is raised while the port is open, the next
              // read gets a larger array; a smaller size keeps the old array.
              if( RxBuffer.Length < m_RXBufferSize )
              {
                  RxBuffer = new byte[m_RXBufferSize];
              }
              OVERLAPPED ovRead = null;
              // With the timeouts set in UpdateCommState, each ReadFile returns after at most
              // Timeout ms, so the loop rechecks m_Handle at least that often.
              success = ReadFile(m_Handle,RxBuffer,m_RXBufferSize,ref dwRead,ref ovRead);
              // The bytes read are appended to m_RxBuffer, under the same lock InputString and
              // InputArray take.
              if( dwRead > 0 )
              {
                  Monitor.Enter(ReadThread);
                  int had = m_RxBuffer == null ? 0 : m_RxBuffer.Length;
                  Array.Resize(ref m_RxBuffer, had + dwRead);
                  Array.Copy(RxBuffer, 0, m_RxBuffer, had, dwRead);
                  Monitor.Exit(ReadThread);
                  if (m_EnableOnComm && OnComEvent != null) {
                      OnComEvent(eventObject, null);
                  }
              }
              // Yields the processor between reads so this loop does not starve other threads when
              // reads return at once.
              Thread.Sleep(0);
            }
          }
          catch (Exception ex)
          {
              Interaction.MsgBox(ex.ToString());
          }
        }


        /// <summary>
        /// Update the comm state.
        /// </summary>
        private void UpdateCommState() {
            DCB dcb = default(DCB);
            COMMTIMEOUTS ctoCommPort = default(COMMTIMEOUTS);
            int res;

            // Every setting change discards any data still pending in both directions. Changing
            // speed, parity and so on mid-transfer loses bytes.
            res = PurgeComm(m_Handle, PURGE_RXCLEAR | PURGE_TXCLEAR);

            res = GetCommState(m_Handle, ref dcb);
            SetBits(ref dcb);

            dcb.StopBits = m_StopBits;
            dcb.ByteSize = m_DataBits;
            dcb.Parity = m_Parity;
            dcb.BitRate = BitRate;
            dcb.XonChar = (char)0x11;
            dcb.XoffChar = (char)0x13;
            dcb.XonLim = 100;
            // XoffLim is a short. Above 20000 bytes the limit is fixed at 19900. Otherwise it is
            // 75% of the receive buffer: the default 512 gives 384, and 1000 gives 750. The
            // checked cast throws OverflowException rather than wrapping.
            if (m_RXBufferSize > 20000) {
                dcb.XoffLim = 19900;
            } else {
                dcb.XoffLim = checked((short)Math.Round(m_RXBufferSize * 0.75));
            }

            res = SetCommState(m_Handle, ref dcb);
            res = SetupComm(m_Handle, m_RXBufferSize, m_TXBufferSize);

            // Interval and multiplier are 0, so a read waits up to Timeout ms in total, whatever
            // its length.
            ctoCommPort.ReadIntervalTimeout = 0;
            ctoCommPort.ReadTotalTimeoutMultiplier = 0;
            ctoCommPort.ReadTotalTimeoutConstant = Timeout;
            // Write timeout is 10 ms per byte plus Timeout. With the default of 100 ms, a 100-byte
            // write may take up to 100*10+100 = 1100 ms.
            ctoCommPort.WriteTotalTimeoutMultiplier = 10;
            ctoCommPort.WriteTotalTimeoutConstant = m_Timeout;

            res = SetCommTimeouts(m_Handle, ref ctoCommPort);
        }

        /// <summary>
        /// Alter the Bits based on some set/clear bit logic
        /// </summary>
        /// <param name="DCB">DCB to work with</param>
        private void SetBits(ref DCB DCB) {
            //parity
            if (m_Parity == NONE) {
                // Masking with 0xFFFF also clears the upper 16 bits of Bits, not just the named
                // flag. The same happens for every clear in this method.
                DCB.Bits &= ~FPARITY & 0xFFFF;
            } else {
                DCB.Bits |= FPARITY;
            }

            //hardware flow control
            if (!m_EnableHardwareFlowcontrol) {
                DCB.Bits &= ~FOUTXCTSFLOW & 0xFFFF;
                // FRTSCONTROL (0x3000) covers the whole two-bit RTS control field. Its value 0x2000
                // selects RTS handshaking, and clearing it disables RTS control.
                DCB.Bits &= ~FRTSCONTROL & 0xFFFF;
            } else {
                DCB.Bits |= FOUTXCTSFLOW;
                DCB.Bits = (DCB.Bits & ~FRTSCONTROL) | 0x2000;
            }

            //software flow control
            if (!m_EnableSoftwareFlowcontrol) {
                DCB.Bits &= ~FOUTX & 0xFFFF;
                DCB.Bits &= ~FINX & 0xFFFF;
            } else {
                DCB.Bits |= FOUTX;
                DCB.Bits |= FINX;
            }
        }

        public bool XonXoffHandshaking {
            get {
                return m_EnableSoftwareFlowcontrol;
            }
            set {
                m_EnableSoftwareFlowcontrol = value;
                if (PortOpen) {
                    UpdateCommState(); //update on the fly
                }
            }
        }

        /// <summary>
        /// Turns the RTS Enable ON or OFF.
        /// </summary>
        public bool RTSEnable {
            get {
                return m_RTSEnable;
            }
            set {
                // Only drives the line while the port is open, and the requested state is
                // stored. Open later reapplies m_RTSEnable.
                m_RTSEnable = value;
                if (m_Handle != INVALID_HANDLE_VALUE) {
                    if (value) {
                        EscapeCommFunction(m_Handle, (int)ControlLines.SetRTS);
                    } else {
                        EscapeCommFunction(m_Handle, (int)ControlLines.ClearRTS);
                    }
                }
            }
        }

        /// <summary>
        /// Turns the DTR ON or OFF.
        /// </summary>
        public bool DTREnable {
            get {
                return m_DTREnable;
            }
            set {
                // Only drives the line while the port is open, and the requested state is
                // stored. Open later reapplies m_DTREnable.
                m_DTREnable = value;
                if (m_Handle != INVALID_HANDLE_VALUE) {
                    if (value) {
                        EscapeCommFunction(m_Handle, (int)ControlLines.SetDTR);
                    } else {
                        EscapeCommFunction(m_Handle, (int)ControlLines.ClearDTR);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the clear to send (CTS) line status.
        /// </summary>
        public bool CTS {
            get {
                bool CTSRet = false;
                int LineStatus = 0;
                if (m_Handle != INVALID_HANDLE_VALUE) {
                    GetCommModemStatus(m_Handle, ref LineStatus); 
                    CTSRet = (LineStatus & CTS_ON) != 0;
                }
                return CTSRet;
            }
        }

        /// <summary>
        /// Returns the data set ready (DSR) line status.
        /// </summary>
        public bool DSR {
            get {
                bool DSRRet = false;
                int LineStatus = 0;
                if (m_Handle != INVALID_HANDLE_VALUE) {
                    GetCommModemStatus(m_Handle, ref LineStatus); 
                    DSRRet = (LineStatus & DSR_ON) != 0;
                }
                return DSRRet;
            }
        }

        /// <summary>
        /// Returns the carrier detect (CD) line status.
        /// </summary>
        public bool CD {
            get {
                bool CDRet = false;
                int LineStatus = 0;
                if (m_Handle != INVALID_HANDLE_VALUE) {
                    GetCommModemStatus(m_Handle, ref LineStatus); 
                    CDRet = (LineStatus & RLSD_ON) != 0;
                }
                return CDRet;
            }
        }

        /// <summary>
        /// Returns the ring detector (RI) line status.
        /// </summary>
        public bool RI {
            get {
                bool RIRet = false;
                int LineStatus = 0;
                if (m_Handle != INVALID_HANDLE_VALUE) {
                    GetCommModemStatus(m_Handle, ref LineStatus); 
                    RIRet = (LineStatus & RING_ON) != 0;
                }
                return RIRet;
            }
        }

        /// <summary>
        /// Close the serial port and release associated resources.
        /// </summary>
        private int Close() {
            int CloseRet = 0;
            // ClearCommError runs before CloseHandle to reset the port's error state. It always
            // returns INVALID_HANDLE_VALUE, and callers assign that back to m_Handle themselves.
            if (m_Handle != INVALID_HANDLE_VALUE) {
                int con = 0;
                COMSTAT err = new COMSTAT();
                ClearCommError(m_Handle, ref con, ref err);
                int result = CloseHandle(m_Handle);
                if (result < 0) {
                    throw new Exception("Unable to close serial port.");
                }
            }
            CloseRet = INVALID_HANDLE_VALUE;
            return CloseRet;
        }

        /// <summary>
        /// Clean up all resources.
        /// </summary>
        public void Dispose() {
            // A closed port needs no cleanup, so Dispose only closes the port when it is still
            // open.
            GC.SuppressFinalize(this);
            if (m_Handle != INVALID_HANDLE_VALUE) {
                PortOpen = false;
            }
        }

        public delegate void CommErrorEventHandler(CommErrorFlags ErrorFlag);

        public enum CommErrorFlags {
            RXOVER = 1,
            OVERRUN = 2,
            RXPARITY = 4,
            FRAMING = 8,
            BREAK = 16,
            TXFULL = 256
        }
        
        public Serial() {
            m_Handle = INVALID_HANDLE_VALUE;
            m_Port = 1;
            m_Parity = NONE;
            m_DataBits = 8;
            m_StopBits = 0;
            m_BaudRate = RATE_9600;
            // FINX happens to equal 512, so both queues default to 512 bytes.
            m_TXBufferSize = FINX;
            m_RXBufferSize = FINX;
            m_Timeout = 100;
            XOFF = new byte[] {19};
            XON = new byte[] {17};
            m_RTSEnable = true;
            m_DTREnable = true;
            eventObject = new object[] {this, "OnCom"};
        }
        
        /// <summary>
        /// Unlike the setters, this constructor does no validation. Unknown parity letters fall
        /// back to none, and the bit rate is stored as given. Stop bits other than 1.5 or 2 mean
        /// one stop bit. Data bits outside 0..255 throw OverflowException.
        /// </summary>
        public Serial(int port, int BitRate, string parity, int databits, float stopbits) {
            m_Handle = INVALID_HANDLE_VALUE;
            m_Port = 1;
            m_Parity = NONE;
            m_DataBits = 8;
            m_StopBits = 0;
            m_BaudRate = RATE_9600;
            m_TXBufferSize = FINX;
            m_RXBufferSize = FINX;
            m_Timeout = 100;
            XOFF = new byte[] {19};
            XON = new byte[] {17};
            m_Port = port;
            m_BaudRate = BitRate;

            string switchVar = parity;
            if (switchVar == "E") {
                m_Parity = EVEN;
            } else if (switchVar == "M") {
                m_Parity = MARK;
            } else if (switchVar == "O") {
                m_Parity = ODD;
            } else if (switchVar == "S") {
                m_Parity = SPACE;
            } else {
                m_Parity = NONE;
            }

            switch(databits) {
                case 5:
                    m_DataBits = (byte)databits;
                    break;
                case 6:
                    m_DataBits = (byte)databits;
                    break;
                case 7:
                    m_DataBits = (byte)databits;
                    break;
                default:
                    m_DataBits = checked((byte)databits);
                    break;
            }

            if (stopbits == 1.5) {
                m_StopBits = 1;
            } else if (stopbits == 2) {
                m_StopBits = 2;
            } else {
                m_StopBits = 0;
            }

            // The opening line states are not taken as parameters; DTR and RTS both default to on.
            m_RTSEnable = true;
            m_DTREnable = true;
            eventObject = new object[] {this, "OnCom"};
        }
        
        /// <summary>
        /// Output a string to the serial port
        /// </summary>
        /// <param name="Value">String to transmit to the serial port</param>
        public void Output(string Value) {
            // Non-ASCII characters are sent as '?'. Nothing is sent while the port is closed.
            System.Text.ASCIIEncoding AENC = new System.Text.ASCIIEncoding();
            if (m_Handle != INVALID_HANDLE_VALUE) {
                // This array is replaced by the one from GetBytes on the next line.
                byte[] data = new byte[Value.Length];
                data = AENC.GetBytes(Value);
                Output(data);
            }
        }
        
        /// <summary>
        /// Output a byte array to the serial port
        /// </summary>
        /// <param name="Value">Byte array to transmit to the serial port</param>
        public void Output(byte[] Value) {
            int success;
            int dwWritten = 0; 

            // Writes block for up to the write timeout set in UpdateCommState. Nothing is sent
            // while the port is closed.
            if (m_Handle != INVALID_HANDLE_VALUE) {
                OVERLAPPED ovWrite = null;
                success = WriteFile(m_Handle, Value, Value.Length, ref dwWritten, ref ovWrite);   
            }
        }

        /// <summary>
        /// Returns the number of elements in the receive buffer.
        /// </summary>
        public int InBufferCount {
            get {
                int InBufferCountRet = 0;

                if (PortOpen & (m_RxBuffer != null)) {
                    // Same lock as InputArray and InputString, so the count matches the buffer
                    // those calls take.
                    Monitor.Enter(ReadThread);
                    InBufferCountRet = m_RxBuffer.Length;
                    Monitor.Exit(ReadThread);
                } else {
                    InBufferCountRet = 0;
                }
                return InBufferCountRet;
            }
        }
    }
}
