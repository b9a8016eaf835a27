/*
 * Keeps two static lookup tables the runner uses to work with control types. controlClasses maps a
 * lower-case type keyword to an InternalControl record joining the runtime handler from CRunner,
 * the type name used in generated code, a parser method on CBuildDesigner, property descriptions
 * and a display name. designClasses maps each CDesign type name, without its prefix and
 * lower-cased, to its FromString method found by reflection. InitializeControlsTypes fills both
 * tables and must run before GetBuilderClass or any read of them.
 */
namespace Dbasic.Other
{
    using Dbasic;
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    internal class InternalControls
    {
        public static Dictionary<string, InternalControl> controlClasses;
        public static Dictionary<string, MethodInfo> designClasses;

        /// <summary>
        /// Resolves a type keyword to its record, first mapping the short forms menuitem, datetime,
        /// num and combo to their registered keys; for example, "num" looks up "numupdown". Lookup
        /// is exact, so the keyword must already be lower case, and a key that is not registered
        /// makes the Dictionary throw KeyNotFoundException.
        /// </summary>
        public static InternalControl GetBuilderClass(string type)
        {
            string key = type;
            switch (key)
            {
                case "menuitem":
                    type = "menu";
                    break;
                case "datetime":
                    type = "calendar";
                    break;
                case "num":
                    type = "numupdown";
                    break;
                case "combo":
                    type = "combobox";
                    break;
            }
            return controlClasses[type];
        }

        public static void InitializeControlsTypes(CRunner CRunner)
        {
            controlClasses = new Dictionary<string, InternalControl>();
            // Resetting the counter numbers the records from 1 in the order they are added below,
            // so arraylist gets 1 and timer 23. Running this again gives the same numbers.
            InternalControl.initializedControlNum = 0;
            controlClasses.Add("arraylist", new InternalControl(CRunner.CArrayList, "ArrayList", "ArrayListGetProperties", 1, Descriptions.alArrayList, "ArrayList"));
            controlClasses.Add("button", new InternalControl(CRunner.Cbutton, "CEnhancedButton", "ButtonGetProperties", 2, Descriptions.alButton, "Button"));
            controlClasses.Add("calendar", new InternalControl(CRunner.CDateTime, "CEnhancedDateTime", "DateTimeGetProperties", 2, Descriptions.alDateTime, "Calendar"));
            controlClasses.Add("checkbox", new InternalControl(CRunner.CCheckBox, "CEnhancedCheckBox", "CheckBoxGetProperties", 2, Descriptions.alRadioBtn, "CheckBox"));
            controlClasses.Add("combobox", new InternalControl(CRunner.CCombo, "CEnhancedCombo", "ComboGetProperties", 2, Descriptions.alCombo, "ComboBox"));
            controlClasses.Add("form", new InternalControl(CRunner.Cform, "CEnhancedForm", "FormGetProperties", 1, Descriptions.alForm, "Form"));
            // hashtable uses ArrayListGetProperties as its parser, matching CHashtable, which
            // reads only the name from it.
            controlClasses.Add("hashtable", new InternalControl(CRunner.CHashtable, "CEnhancedHashtable", "ArrayListGetProperties", 1, Descriptions.alHashtable, "Hashtable"));
            controlClasses.Add("image", new InternalControl(CRunner.CImage, "CEnhancedImage", "ImageGetProperties", 2, Descriptions.alImage, "Image"));
            controlClasses.Add("imagebutton", new InternalControl(CRunner.CImageButton, "CEnhancedImageButton", "ImageButtonGetProperties", 2, Descriptions.alImageButton, "ImageButton"));
            controlClasses.Add("imagelist", new InternalControl(CRunner.CImageList, "ArrayList", "ImageListGetProperties", 1, Descriptions.alImageList, "ImageList"));
            controlClasses.Add("label", new InternalControl(CRunner.CLabel, "CEnhancedLabel", "LabelGetProperties", 2, Descriptions.alLabel, "Label"));
            controlClasses.Add("listbox", new InternalControl(CRunner.CListBox, "CEnhancedListBox", "ListBoxGetProperties", 2, Descriptions.alCombo, "ListBox"));
            controlClasses.Add("menu", new InternalControl(CRunner.CMenu, "CEnhancedMenu", "MenuGetProperties", 2, Descriptions.alMenu, "Menu"));
            controlClasses.Add("numupdown", new InternalControl(CRunner.CNumUpDown, "CEnhancedNumUpDown", "NumUpDownGetProperties", 2, Descriptions.alNumUpDown, "NumUpDown"));
            // object has no handler, generated type or parser, so its parser stays null.
            controlClasses.Add("object", new InternalControl(null, null, null, 1, null, null));
            controlClasses.Add("opendialog", new InternalControl(CRunner.COpenDialog, "OpenFileDialog", "OpenDialogGetProperties", 2, Descriptions.alOpenDialog, "OpenDialog"));
            controlClasses.Add("panel", new InternalControl(CRunner.CPanel, "CEnhancedPanel", "PanelGetProperties", 2, Descriptions.alButton, "Panel"));
            controlClasses.Add("radiobtn", new InternalControl(CRunner.CRadioBtn, "CEnhancedRadioBtn", "RadioBtnGetProperties", 2, Descriptions.alRadioBtn, "RadioBtn"));
            controlClasses.Add("savedialog", new InternalControl(CRunner.CSaveDialog, "SaveFileDialog", "SaveDialogGetProperties", 2, Descriptions.alOpenDialog, "SaveDialog"));
            controlClasses.Add("stack", new InternalControl(CRunner.CStack, "Stack", "ArrayListGetProperties", 1, Descriptions.alStack, "Stack"));
            controlClasses.Add("table", new InternalControl(CRunner.CTable, "CEnhancedTable", "TableGetProperties", 2, Descriptions.alTable, "Table"));
            controlClasses.Add("textbox", new InternalControl(CRunner.CtextBox, "CEnhancedTextBox", "TextBoxGetProperties", 2, Descriptions.alTextBox, "TextBox"));
            controlClasses.Add("timer", new InternalControl(CRunner.CTimer, "CEnhancedTimer", "TimerGetProperties", 1, Descriptions.alTimer, "Timer"));
            designClasses = new Dictionary<string, MethodInfo>();
            // Every type in this assembly whose name starts with CDesign is registered.
            // "CDesignNum" becomes the key "num" by dropping the 7-character prefix and
            // lower-casing. GetMethod returns null for a type with no public FromString, and that
            // null is stored as is. A second type with the same key makes Add throw.
            foreach (Type type in typeof(InternalControls).Assembly.GetTypes())
            {
                if (type.Name.StartsWith("CDesign", StringComparison.CurrentCulture))
                {
                    MethodInfo method = type.GetMethod("FromString");
                    designClasses.Add(type.Name.Substring(7).ToLower(), method);
                }
            }
        }
    }

    /// <summary>
    /// One control type's record, with every field set once in the constructor from the table in
    /// InitializeControlsTypes.
    /// </summary>
    public struct InternalControl
    {
        /// <summary>
        /// Counter shared by all records and advanced by each constructor call to give controlNum.
        /// </summary>
        public static int initializedControlNum;
        public Dbasic.Controls.CControls Class;
        public string Type;
        public int namePlaceInAddKW;
        public int controlNum;
        public MethodInfo parser;
        public List<SProperties> properties;
        public string fullName;

        /// <summary>
        /// The parser is looked up by name among CBuildDesigner's public methods, and a name that
        /// is not found throws at once. A misspelled entry therefore fails when the tables are
        /// built, not when a control is parsed.
        /// </summary>
        public InternalControl(Dbasic.Controls.CControls Class, string Type, string parserMethod, int namePlaceInAddKW, List<SProperties> properties, string fullName)
        {
            this.Class = Class;
            this.Type = Type;
            this.namePlaceInAddKW = namePlaceInAddKW;
            if (parserMethod != null)
            {
                this.parser = typeof(CBuildDesigner).GetMethod(parserMethod);
                if (this.parser == null)
                {
                    throw new Exception("Parser method not found: " + parserMethod);
                }
            }
            else
            {
                this.parser = null;
            }
            this.controlNum = ++initializedControlNum;
            this.properties = properties;
            this.fullName = fullName;
        }
    }
}
