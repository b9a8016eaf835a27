/*
 * Declares email, SMS and personal-information types whose members keep almost no state: getters
 * return fixed values (empty string, zero, false or null), and setters and action methods ignore
 * their input. The only stored state is the private ct object behind Value on Contact, Task and
 * Appointment, which hands back whatever was assigned. SMSInterceptor also stores its event
 * handlers and the ReceivedMessage field. No member reads another, so calls need no particular
 * order.
 */
using System;
using System.Windows.Forms;

// EmailSender and SMSMessage share same name space

namespace Email
{
	//******************************************************************************
	public class EmailSender : IDisposable
	{
		/// <summary>
		/// Returns the constant 3.1 on every read; it is not taken from the assembly's version
		/// metadata.
		/// </summary>
		public double DLLVersion {get {return 3.1;}} // custom

		public EmailSender()
		{
		}

		/// <summary>
		/// Builds a one-element array holding an empty string, so a caller looping over accounts
		/// sees exactly one entry and a Length check gives 1, not 0.
		/// </summary>
		public string [] GetAccounts()
		{
			string [] a = new string[1];
			a[0] = "";
			return a;
		}
		
		/// <summary>
		/// Returns at once without reading Form, Account or Message, so null arguments raise no
		/// exception here.
		/// </summary>
		public void Send(Control Form, string Account, object Message)
		{            
		}

		//******************************************************************************
		public void Dispose()
		{
		}
	}


	//******************************************************************************
	public class SMSMessage
	{		
		/// <summary>
		/// SMSMessage reads are fixed: Body and From are empty, DateReceived is 0, and Value is
		/// null even after an assignment. The setter and both constructors discard their arguments.
		/// </summary>
		public string Body {get {return "";}} 
		public object Value {get {return null;} set{}} // underlying Interface value
		public string From {get{return "";}}
		public Int64 DateReceived {get{return 0;}}

		public SMSMessage(string PhoneNumber, string Text)
		{}

        public SMSMessage()
        {
        }
    }


	//******************************************************************************
	public class SMSInterceptor
	{	
        /// <summary>
        /// Handlers attach to the delegate field the compiler generates for this event. With no
        /// handlers attached the field is null, so code raising the event must check for null
        /// first.
        /// </summary>
        public event EventHandler MessageReceived;

		// Interface values
		public object ReceivedMessage = null;
		
		public SMSInterceptor()
		{

		}
	}

	//******************************************************************************
	public class Message
	{
		public Message()
		{
        }

        /// <summary>
        /// AddTo, AddCC and AddAttachment keep nothing they are given. BodyText and Subject also
        /// discard assignments and read back as empty strings.
        /// </summary>
        public void AddTo(string Address) 
        {
        }

        public void AddCC(string Address)
        {
        }

        public string BodyText { get { return ""; } set { } }
        public string Subject { get { return ""; } set { } }

		public void AddAttachment(string File)
		{
        }

		// Custom stuff
		public object Value { get { return null; } set { } }
	}

	//**************************************************************************************************
	public class PimCollection
	{
        /// <summary>
        /// The Type argument is not stored. Count reads 0, and GetItem returns an empty string for
        /// any index, even a negative or past-the-end one, rather than throwing.
        /// </summary>
        public PimCollection(string Type)
		{
        }

        public int Count { get { return 0; } }

		public object GetItem(int Index)
        {
			return "";
        }

        public void RemoveItem(int Index)
		{}

		public void SortItems(string Property, bool Descending)
		{}

		/// <summary>
		/// AddItem returns 0 for every item. FindItem returns -1 for any property and value, so
		/// adding an item and then searching for it still gives -1. RemoveItem and SortItems change
		/// nothing.
		/// </summary>
		public Int32 AddItem(Object Item)
		{
			return 0;
        }

        public Int32 FindItem(string Property, string Value)
			{
				return - 1;
			}
	}


	//**************************************************************************************************
	public class Contact
	{
		/// <summary>
		/// ct is the only state a Contact holds. It starts null and changes only through the Value
		/// setter.
		/// </summary>
		private object ct;
		
		public Contact()
		{
		}

		public object Value
		{
			get
			{
				return ct;
			}

			// Stores the given object with no checks. A null is accepted, and a later get returns
			// the same reference that was set.
			set
			{	// only allow Value to be set internally in custom code -- don't expose to user   
				ct = value;
			}
		}

		/// <summary>
		/// CreateNew and Update leave ct and every property as they were.
		/// </summary>
		public void CreateNew()
		{
		}

		public void Update()
		{
		}

		/// <summary>
		/// Returns null whatever SetPicture was given, so code that draws or measures the result
		/// must handle null.
		/// </summary>
		public System.Drawing.Image GetPicture()
		{
			return null;
		}

		public void SetPicture(String FileName)
		{}

		/// <summary>
		/// Every string property of Contact reads as empty and drops assigned values. Anniversary
		/// and Birthday always read 0.
		/// </summary>
		public String AccountName		{ get {return "";} set{}}
		public String AssistantName		{ get {return "";} set{}}
		public String AssistantTelephoneNumber { get {return "";} set{}}
		public String Body				{ get {return "";} set{}}
		public String BusinessAddressCity { get {return "";} set{}}
		public String BusinessAddressCountry { get {return "";} set{}}
		public String BusinessAddressPostalCode { get {return "";} set{}}
		public String BusinessAddressState { get {return "";} set{}}
		public String BusinessAddressStreet { get {return "";} set{}}
		public String BusinessFaxNumber { get {return "";} set{}}
		public String BusinessTelephoneNumber { get {return "";} set{}}
		public String CarTelephoneNumber { get {return "";} set{}}
		public String Categories		{ get {return "";} set{}}
		public String Children			{ get {return "";} set{}}
		public String CompanyName		{ get {return "";} set{}}
		public String CompanyTelephoneNumber { get {return "";} set{}}
		public String Department		{ get {return "";} set{}}
		public String Email1Address		{ get {return "";} set{}}
		public String Email2Address		{ get {return "";} set{}}
		public String Email3Address		{ get {return "";} set{}}
		public String FileAs			{ get {return "";} set{}}
		public String FirstName			{ get {return "";} set{}}
		public String GovernmentId		{ get {return "";} set{}}
		public String Home2TelephoneNumber { get {return "";} set{}}
		public String HomeAddressCity	{ get {return "";} set{}}
		public String HomeAddressCountry { get {return "";} set{}}
		public String HomeAddressPostalCode { get {return "";} set{}}
		public String HomeAddressState	{ get {return "";} set{}}
		public String HomeAddressStreet { get {return "";} set{}}
		public String HomeFaxNumber		{ get {return "";} set{}}
		public String HomeTelephoneNumber { get {return "";} set{}}
		public String IM1Address		{ get {return "";} set{}}
		public String IM2Address		{ get {return "";} set{}}
		public String IM3Address		{ get {return "";} set{}}
		public String JobTitle			{ get {return "";} set{}}
		public String LastName			{ get {return "";} set{}}
		public String Manager			{ get {return "";} set{}}
		public String MiddleName		{ get {return "";} set{}}
		public String MobileTelephoneNumber { get {return "";} set{}}
		public String Nickname			{ get {return "";} set{}}
		public String OfficeLocation	{ get {return "";} set{}}
		public String PagerNumber		{ get {return "";} set{}}
		public String Spouse			{ get {return "";} set{}}
		public String Suffix			{ get {return "";} set{}}
		public String Title				{ get {return "";} set{}}
		public String WebPage			{ get {return "";} set{}}
		public Int64 Anniversary		{ get {return 0;} set{}}
		public Int64 Birthday			{ get {return 0;} set{}}
	}

	//**************************************************************************************************
	public class Task
	{
		/// <summary>
		/// As in Contact, ct holds whatever the Value setter last received and starts null.
		/// </summary>
		private object ct;

		public Task()
		{
		}

		public object Value
		{
			get
			{
				return ct;
			}

			set
			{		// only allow Value to be set internally in custom code -- don't expose to user   
				ct = value;
			}
		}

		public void CreateNew()
		{
		}

		public void Update()
		{
		}

		/// <summary>
		/// Task reads are fixed: empty strings, false flags, and 0 for DateCompleted, DueDate,
		/// StartDate and Importance. For example, setting DueDate to 5 and reading it back gives 0.
		/// </summary>
		public String Body				{ get {return "";} set{}}
		public String Categories		{ get {return "";} set{}}
		public String ReminderSoundFile { get {return "";} set{}}
		public String Subject			{ get {return "";} set{}}
		public Boolean Complete			{ get {return false;} set{}}
		public Boolean ReminderDialog	{ get {return false;} set{}}
		public Boolean ReminderLed		{ get {return false;} set{}}
		public Boolean ReminderSet		{ get {return false;} set{}}
		public Boolean ReminderSound	{ get {return false;} set{}}
		public Boolean TeamTask			{ get {return false;} set{}}
		public Int64 DateCompleted		{ get {return 0;} set{}}
		public Int64 DueDate			{ get {return 0;} set{}}
        public long StartDate { get { return 0; } set { } }
        public Int32 Importance		{ get {return 0;} set{}}
    }


	//**************************************************************************************************
	public class Appointment
	{
		/// <summary>
		/// As in Contact and Task, ct starts null and is changed only by the Value setter.
		/// </summary>
		private object ct;

		public Appointment()
		{
		}

		public object Value
		{
			get
			{
				return ct;
			}

			set
			{		// only allow Value to be set internally in custom code -- don't expose to user   
				ct = value;
			}
		}

		public void CreateNew()
		{
		}

		public void Update()
		{
		}

		/// <summary>
		/// Appointment reads are fixed too: Duration, Start, EndTime and ReminderMinutesBeforeStart
		/// give 0, flags give false and strings are empty. So an EndTime computed as Start plus
		/// Duration and then assigned still reads 0.
		/// </summary>
		public Boolean AllDayEvent		{ get {return false;} set{}}
		public String Body				{ get {return "";} set{}}
		public String Categories		{ get {return "";} set{}}
		public Int32 Duration			{ get {return 0;} set{}}
		public Int64 EndTime			{ get {return 0;} set{}}
		public Boolean IsRecurring		{ get {return false;} set{}}
		public String Location			{ get {return "";} set{}}
		public Boolean ReminderDialog	{ get {return false;} set{}}
		public Boolean ReminderLed		{ get {return false;} set{}}
		public Int32 ReminderMinutesBeforeStart { get {return 0;} set{}}
		public Boolean ReminderRepeat	{ get {return false;} set{}}
		public Boolean ReminderSet		{ get {return false;} set{}}
		public Boolean ReminderSound	{ get {return false;} set{}}
		public String ReminderSoundFile { get {return "";} set{}}
		public Boolean ReminderVibrate	{ get {return false;} set{}}
		public Int64 Start				{ get {return 0;} set{}}
		public String Subject			{ get {return "";} set{}}
    }
}
