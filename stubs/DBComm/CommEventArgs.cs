// Stands in for the DBComm serial library: what RS232.OnComm reports.
using System;

namespace DBComm
{
	public class CommEventArgs : EventArgs
	{
		public RS232.CommEvents Event;

		public CommEventArgs(RS232.CommEvents e)
		{
			Event = e;
		}
	}
}
