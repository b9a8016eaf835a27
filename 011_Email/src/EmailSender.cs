using System;
using System.Drawing;
using System.Windows.Forms;

namespace Email
{
    /// <summary>
    /// A class used to send an email
    /// </summary>
    public class EmailSender : IDisposable
    {
        /// <summary>
        /// Get the version number
        /// </summary>
        public Double DLLVersion {get{return 2;}}
    
        /// <summary>
        /// Default constructor
        /// </summary>
        public EmailSender()
        {
            //Default constructor
        }
        
        /// <summary>
        /// Get a list of email accounts. Do not use.
        /// </summary>
        /// <returns>List of email accounts</returns>
        public string[] GetAccounts()
        {
            // Returns a one-element array rather than an empty one, so callers that read index 0
            // or test Length > 0 keep working. That single entry is an empty string, so callers
            // must not treat it as a real account name.
            var Dummy = new String[1];
            Dummy[0] = "";
            return Dummy;
        }
        
        /// <summary>
        /// Send a new email message
        /// </summary>
        /// <param name="Form">The active (in-focus) form</param>
        /// <param name="Account">The name of the email account to send the message from</param>
        /// <param name="Message">The message to send</param>
        public void Send(Control Form, string Account, Object Message)
        {
        }
        
        /// <summary>
        /// Dispose of this object. Required method.
        /// </summary>
        public void Dispose()
        {
        }
    }
    
    /// <summary>
    /// A class used to store the content of an email, including recipients
    /// </summary>
    public class Message
    {
        /// <summary>
        /// Use to create a new email message
        /// </summary>
        public Message()
        {
            //Default constructor
        }
        
        /// <summary>
        /// Add an email address to the To list, the normal recipient list
        /// </summary>
        /// <param name="Address">The email address you want to add</param>
        public void AddTo(string Address)
        {
        }
        
        /// <summary>
        /// Add an email address to the CC list, the "Carbon Copy" list
        /// </summary>
        /// <param name="Address">The email address you want to add</param>
        public void AddCC(string Address)
        {
        }
        
        /// <summary>
        /// Get or set the text of the message's body text. Supports Unicode.
        /// </summary>
        public string BodyText
        {
            // An empty string, not null, so string operations on the body do not throw.
            get
            {
                return "";
            }
            // The value is thrown away, so reading BodyText back gives "" whatever was set.
            set
            {
            }
        }
        
        /// <summary>
        /// Get or set the subject of the email.
        /// </summary>
        public string Subject
        {
            // Always "", so code that checks for a non-empty subject before sending will always
            // find it empty.
            get
            {
                return "";
            }
            // The value is thrown away, so nothing assigned here is kept.
            set
            {
            }
        }
        
        /// <summary>
        /// Add a file attachment to the email message. Use absolute path, no length limit.
        /// </summary>
        /// <param name="File">The path and name of the file you want to attach</param>
        public void AddAttachment(string File)
        {
        }
        
        /// <summary>
        /// Do not use.
        /// </summary>
        public Object Value
        {
            get
            {
                // Null is returned even right after a set, because the setter stores nothing. This
                // differs from Contact.Value, Task.Value and Appointment.Value, which do keep what
                // was assigned.
                return null;
            }
            set
            {
            }
        }
    }
    
    /// <summary>
    /// Used to store a collection of PIM objects
    /// </summary>
    public class PimCollection
    {
        /// <summary>
        /// Create a collection of PimObjects from the Value property of an object.
        /// </summary>
        /// <param name="Type">Do not use this parameter (this parameter must be Contact)</param>
        public PimCollection(String Type)
        {
        }
        
        /// <summary>
        /// The number of items (PimObject type) inside this collection.
        /// </summary>
        public Int32 Count
        {
            get
            {
                // Zero is returned even after AddItem, so loops from 0 to Count - 1 never run.
                // Callers should not expect Count to change between calls.
                return 0;
            }
        }
        
        /// <summary>
        /// Get an item from the collection, as type PimObject.Value. If index is out of range, returns "".
        /// </summary>
        /// <param name="Index">The index of the item you want to retrieve</param>
        /// <returns>The index item value as object</returns>
        public Object GetItem(Int32 Index)
        {
            // An empty string is returned for every index, negative or past Count, matching the
            // documented out-of-range result. Callers must not cast it to a PIM value type without
            // checking, because the cast fails.
            return "";
        }
        
        /// <summary>
        /// Remove an item from the collection.
        /// </summary>
        /// <param name="Index">The index of the item you want to remove</param>
        public void RemoveItem(Int32 Index)
        {
        }
        
        /// <summary>
        /// Sort the collection by the specified property
        /// </summary>
        /// <param name="Property">The property that you want to sort by (eg "FileAs")</param>
        /// <param name="Descending">Whether to sort descending (true) or ascending</param>
        public void SortItems(String Property, Boolean Descending)
        {
        }
        
        /// <summary>
        /// Add an item, of PimObject type, to the collection.
        /// </summary>
        /// <param name="Item">The object you want to store in the collection</param>
        public Int32 AddItem(Object Item)
        {
            // Zero is returned whatever is passed, including null, and Count stays 0 afterwards.
            // Callers that use the result as the new item's index get an index that GetItem does
            // not back with a stored item.
            return 0;
        }
        
        /// <summary>
        /// Find the index of the specified item.
        /// </summary>
        /// <param name="Property">The property to find by (eg "FileAs")</param>
        /// <param name="Value">The value to search for</param>
        /// <returns>The index of the element, or -1 if not found.</returns>
        public Int32 FindItem(String Property, String Value)
        {
            // Minus one is the documented not-found result, so lookups on the desktop always take
            // the not-found path. Code that adds an item when FindItem fails will keep adding on
            // every call.
            return -1;
        }
    }
    
    /// <summary>
    /// A class used to store a contact, amange it, and get info about it.
    /// </summary>
    public class Contact
    {
        /// <summary>
        /// Contact, Task and Appointment are the only types here that keep state, and this field is
        /// all of it. Value returns exactly the object last assigned, or null before any
        /// assignment, while every named property ignores it.
        /// </summary>
        private Object ct;
    
        /// <summary>
        /// Create a new instance of a contact.
        /// </summary>
        public Contact()
        {
        }
        
        /// <summary>
        /// You can set this and this custom object sets all of the properties of this instance of contact. This has primarily uses internally, but you can use it to get the properties.
        /// </summary>
        public Object Value
        {
            get
            {
                // Returns the stored reference unchanged. Setting it does not fill FirstName,
                // LastName or any other property, which all stay empty.
                return ct;
            }
            set
            {
                // Null is accepted, which matches the CreateNew note about setting Value to
                // nothing. No check or conversion is made on the assigned object.
                ct = value;
            }
        }
        
        /// <summary>
        /// Create a new contact, built from the contact infomation from the Value property. You can set Value to nothing, and the new contact will be blank.
        /// </summary>
        public void CreateNew()
        {
        }
        
        /// <summary>
        /// Update a contact based on the .Value property.
        /// </summary>
        public void Update()
        {
        }
        
        /// <summary>
        /// Get contact picture.
        /// </summary>
        /// <returns>Image of contact</returns>
        public Image GetPicture()
        {
            // Null, not an empty Image, is returned. Callers that draw or size the picture must
            // check for null first, or a NullReferenceException follows.
            return null;
        }
        
        /// <summary>
        /// Set contact picture given a FileName path of an image.
        /// </summary>
        /// <param name="FileName">Path to image file</param>
        public void SetPicture(String FileName)
        {
        }
        
        /// <summary>
        /// The account name of the email account, if only one exists.
        /// </summary>
        public String AccountName
        {
            get
            {
                // An empty string, not null, is returned, as with every string property of
                // Contact, so Length and Trim are safe to call.
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// The name of the assistant.
        /// </summary>
        public String AssistantName
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// The assistent's telephone number
        /// </summary>
        public String AssistantTelephoneNumber
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// The body of the message (a note on this contact)
        /// </summary>
        public String Body
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// The business address city
        /// </summary>
        public String BusinessAddressCity
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// The business address country
        /// </summary>
        public String BusinessAddressCountry
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// The business address post code (US zip code)
        /// </summary>
        public String BusinessAddressPostalCode
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Business state (in Europe)
        /// </summary>
        public String BusinessAddressState
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Business street address (address line 1)
        /// </summary>
        public String BusinessAddressStreet
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Business fax number
        /// </summary>
        public String BusinessFaxNumber
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Business telephone number
        /// </summary>
        public String BusinessTelephoneNumber
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Car phone number
        /// </summary>
        public String CarTelephoneNumber
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// The category that this contact will appear under
        /// </summary>
        public String Categories
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// The names of the children
        /// </summary>
        public String Children
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// The company name
        /// </summary>
        public String CompanyName
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Company office telephone number
        /// </summary>
        public String CompanyTelephoneNumber
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// The default department
        /// </summary>
        public String Department
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// The email address #1
        /// </summary>
        public String Email1Address
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// The email address #2
        /// </summary>
        public String Email2Address
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// The email address #3
        /// </summary>
        public String Email3Address
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// The name that this contact will be filed under in the PIM (appointments)
        /// </summary>
        public String FileAs
        {
            get
            {
                // FileAs is the property the collection examples sort and search by. Since it is
                // always "", every contact has the same key and lookups by name cannot match.
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// The contact's first name
        /// </summary>
        public String FirstName
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Government ID (eg Social Security Number)
        /// </summary>
        public String GovernmentId
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Backup home telephone number
        /// </summary>
        public String Home2TelephoneNumber
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Home address city (or state in Europe)
        /// </summary>
        public String HomeAddressCity
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Home address country
        /// </summary>
        public String HomeAddressCountry
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Home address post code (zip code in US)
        /// </summary>
        public String HomeAddressPostalCode
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Home address state (or province in Canada or Counsel Region in Europe)
        /// </summary>
        public String HomeAddressState
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Home fax number
        /// </summary>
        public String HomeFaxNumber
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Home telephone number
        /// </summary>
        public String HomeTelephoneNumber
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Instant Messaging address 1
        /// </summary>
        public String IM1Address
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Instant Messaging address 2
        /// </summary>
        public String IM2Address
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Instant Messaging address 3
        /// </summary>
        public String IM3Address
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Contact's job title
        /// </summary>
        public String JobTitle
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Contact's last name
        /// </summary>
        public String LastName
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Manager's name
        /// </summary>
        public String Manager
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// The contact's middle name
        /// </summary>
        public String MiddleName
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Contact's mobile telephone number
        /// </summary>
        public String MobileTelephoneNumber
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// The contact's nickname
        /// </summary>
        public String Nickname
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// The contact's office location
        /// </summary>
        public String OfficeLocation
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Pager number for this contact
        /// </summary>
        public String PagerNumber
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Contact's spouse
        /// </summary>
        public String Spouse
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// The contact suffix (II, III, Jr, Sr, the 9th)
        /// </summary>
        public String Suffix
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Title (Dr, Mr, Ms, Mrs, Sir, etc)
        /// </summary>
        public String Title
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Web page URL
        /// </summary>
        public String WebPage
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Anniversary of contact
        /// </summary>
        public Int64 Anniversary
        {
            //In ticks, the number of ticks from midnight on January 1, 0001
            get
            {
                // Zero ticks stands for midnight on January 1, 0001, which is DateTime.MinValue.
                // new DateTime(0) therefore works, but showing it gives a year-1 date rather than
                // "no anniversary".
                return 0;
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Birthday of contact
        /// </summary>
        public Int64 Birthday
        {
            //In ticks, the number of ticks from midnight on January 1, 0001
            get
            {
                // Same tick rule as Anniversary: 0 means DateTime.MinValue. Code that tests for an
                // unset birthday must compare against 0 or DateTime.MinValue.
                return 0;
            }
            set
            {
            }
        }
    }
    
    /// <summary>
    /// A class used to store a task, amange it, and get info about it.
    /// </summary>
    public class Task
    {
        private Object ct;
    
        /// <summary>
        /// Create a new instance of a task.
        /// </summary>
        public Task()
        {
        }
        
        /// <summary>
        /// You can set this and this custom object sets all of the properties of this instance of task. This has primarily uses internally, but you can use it to get the properties.
        /// </summary>
        public Object Value
        {
            get
            {
                // Same rule as Contact.Value: it gives back what was assigned, or null. It never
                // reflects Subject, DueDate or any other Task property.
                return ct;
            }
            set
            {
                // Any object, including null, is kept as given, and the other properties stay at
                // their defaults.
                ct = value;
            }
        }
        
        /// <summary>
        /// Create a new task, built from the task infomation from the Value property. You can set Value to nothing, and the new task will be blank.
        /// </summary>
        public void CreateNew()
        {
        }
        
        /// <summary>
        /// Update a task based on the .Value property.
        /// </summary>
        public void Update()
        {
        }
        
        /// <summary>
        /// A task note for this task.
        /// </summary>
        public String Body
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// The category for the task.
        /// </summary>
        public String Categories
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// The sound file for the reminder, if no sound file, one is selected.
        /// </summary>
        public String ReminderSoundFile
        {
            get
            {
                // An empty string here stands for no file chosen, matching the summary's case
                // where a sound is picked when none is given.
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Subject of this task.
        /// </summary>
        public String Subject
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Whether the task is complete or not. Complete tasks are normally hidden. Set DateCompleted when doing so.
        /// </summary>
        public Boolean Complete
        {
            get
            {
                // Always false, so filters that hide completed tasks will show every task.
                return false;
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Whether a dialog box pops up when the reminder expires.
        /// </summary>
        public Boolean ReminderDialog
        {
            get
            {
                return false;
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Whether the LED remains active until the task is marked complete, or Cleared (whichever comes first)
        /// </summary>
        public Boolean ReminderLed
        {
            get
            {
                return false;
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Whether a reminder icon appears in the Today compose menu.
        /// </summary>
        public Boolean ReminderSet
        {
            get
            {
                return false;
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Whether the the sound file above plays, and thus whether it should remain active until the task is marked complete, or cleared (whichever comes first)
        /// </summary>
        public Boolean ReminderSound
        {
            get
            {
                return false;
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Whether this task is a team task.
        /// </summary>
        public Boolean TeamTask
        {
            get
            {
                return false;
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Date this task was completed (midnight at the beginning of the day completed)
        /// </summary>
        public Int64 DateCompleted
        {
            //In ticks, the number of ticks from midnight on January 1, 0001
            get
            {
                // Zero ticks is DateTime.MinValue. It is reported even if Complete was set to
                // true, since neither property keeps a value.
                return 0;
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Date this task is due (midnight at the beginning of the day this task is due)
        /// </summary>
        public Int64 DueDate
        {
            //In ticks, the number of ticks from midnight on January 1, 0001
            get
            {
                // A due date of 0 ticks, DateTime.MinValue, sorts before every real date. Logic
                // that flags overdue tasks by comparing with now would treat it as overdue.
                return 0;
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Start date for the task (midnight at the beginning of the day the task started on)
        /// </summary>
        public Int64 StartDate
        {
            //In ticks, the number of ticks from midnight on January 1, 0001
            get
            {
                // Zero ticks, DateTime.MinValue. As a worked example, new DateTime(StartDate)
                // gives 01/01/0001 00:00:00.
                return 0;
            }
            set
            {
            }
        }
        
        /// <summary>
        /// The importance of this task (0 is low, 1 is normal, and 2 is high)
        /// </summary>
        public Int32 Importance
        {
            get
            {
                // Zero is the "low" level on the documented 0 to 2 scale, not "normal" (1).
                // Callers that show the importance will label every task as low.
                return 0;
            }
            set
            {
            }
        }
    }
    
    /// <summary>
    /// A class used to store a appointment, amange it, and get info about it.
    /// </summary>
    public class Appointment
    {
        private Object ct;
    
        /// <summary>
        /// Create a new instance of an appointment.
        /// </summary>
        public Appointment()
        {
        }
        
        /// <summary>
        /// You can set this and this custom object sets all of the properties of this instance of appointment. This has primarily uses internally, but you can use it to get the properties.
        /// </summary>
        public Object Value
        {
            get
            {
                // Same as Contact.Value and Task.Value: it returns only what was last assigned, or
                // null if nothing was.
                return ct;
            }
            set
            {
                // Setting this does not change Start, End, Duration or any other Appointment
                // property.
                ct = value;
            }
        }
        
        /// <summary>
        /// Create a new appointment, built from the appointment infomation from the Value property. You can set Value to nothing, and the new appointment will be blank.
        /// </summary>
        public void CreateNew()
        {
        }
        
        /// <summary>
        /// Update an appointment based on the .Value property.
        /// </summary>
        public void Update()
        {
        }
        
        /// <summary>
        /// Whether this appointment is an all day event
        /// </summary>
        public Boolean AllDayEvent
        {
            get
            {
                // Always false, so Start and End, both 0, are the only timing given for the
                // appointment.
                return false;
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Body text
        /// </summary>
        public String Body
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// The category for this appointment
        /// </summary>
        public String Categories
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// The duration of the appointment, in minutes
        /// </summary>
        public Int32 Duration
        {
            get
            {
                // Zero minutes, which matches End - Start when both are 0. Code that divides by
                // Duration must guard against zero.
                return 0;
            }
            set
            {
            }
        }
        
        /// <summary>
        /// The end time for the appointment (in ticks, the number of ticks from midnight on January 1, 0001)
        /// </summary>
        public Int64 End
        {
            //In ticks, the number of ticks from midnight on January 1, 0001
            get
            {
                // Start and End are both 0 while Duration is 0, so End - Start is 0 ticks, which
                // agrees with a Duration of 0 minutes. One minute is 600,000,000 ticks, so a real
                // 30-minute appointment would have End - Start = 18,000,000,000.
                return 0;
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Whether this appointment is recurring (absolutely useless as a setter)
        /// </summary>
        public Boolean IsRecurring
        {
            get
            {
                // Always false, so callers never enter a recurrence-handling path. The setter
                // keeps nothing, which the summary already notes.
                return false;
            }
            set
            {
            }
        }
        
        /// <summary>
        /// The location for the appointment
        /// </summary>
        public String Location
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Whether a dialog box pops up when the reminder expires.
        /// </summary>
        public Boolean ReminderDialog
        {
            get
            {
                return false;
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Whether the LED remains active until the appointment is marked complete, or Cleared (whichever comes first)
        /// </summary>
        public Boolean ReminderLed
        {
            get
            {
                return false;
            }
            set
            {
            }
        }
        
        /// <summary>
        /// The number of minutes before the start of the appointment that the reminder should go off
        /// </summary>
        public Int32 ReminderMinutesBeforeStart
        {
            get
            {
                // Zero minutes means the reminder would fall exactly at Start. ReminderSet is
                // false anyway, so no reminder is implied.
                return 0;
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Whether the reminder repeats or not
        /// </summary>
        public Boolean ReminderRepeat
        {
            get
            {
                return false;
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Whether the reminder is active for this appointment
        /// </summary>
        public Boolean ReminderSet
        {
            get
            {
                return false;
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Whether the sound file plays, and thus whether it should remain active until the appointment is marked complete, or cleared (whichever comes first)
        /// </summary>
        public Boolean ReminderSound
        {
            get
            {
                return false;
            }
            set
            {
            }
        }
        
        /// <summary>
        /// The sound file for the reminder, if no sound file, one is selected.
        /// </summary>
        public String ReminderSoundFile
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Whether the device vibrates
        /// </summary>
        public Boolean ReminderVibrate
        {
            get
            {
                return false;
            }
            set
            {
            }
        }
        
        /// <summary>
        /// The start time for the appointment (in ticks, the number of ticks from midnight on January 1, 0001)
        /// </summary>
        public Int64 Start
        {
            //In ticks, the number of ticks from midnight on January 1, 0001
            get
            {
                // Zero ticks, DateTime.MinValue. Calendar views that pick appointments by date
                // range will not place this one on any current day.
                return 0;
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Subject of this appointment.
        /// </summary>
        public String Subject
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
    }
}
