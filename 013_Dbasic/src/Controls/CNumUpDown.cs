/*
 * Lets scripts create and drive numeric up-down controls, either live or as generated C# source.
 * At run time, ShortAdd and addNumUpDown each build a CEnhancedNumUpDown and register it in
 * CRunner.htControls under a lower-cased name. They then attach it to a parent control that must
 * already be registered, and hook its ValueChanged event if the script has a matching sub.
 * Property then reads or writes value, minimum, maximum and increment, and passes any property
 * listed in htSharedProperties to CRunner. Tzor and TzorProperty do the same work as text: they
 * append declarations, initialization statements and property expressions to StringBuilders
 * instead of touching live controls.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Dbasic.Other;
using Dbasic.EnhancedControls;

namespace Dbasic.Controls
{
    /// <summary>
    /// Handles one kind of scripted control; the runner given to the constructor is passed to the
    /// base class and supplies parsing, expression evaluation and the control and sub tables.
    /// </summary>
    public class CNumUpDown : CControls, ITzorControl
    {
        public CNumUpDown(CRunner CRunner)
            : base(CRunner)
        {
        }


        /// <summary>
        /// Reads or assigns one property of the named control. place enters at the control's name;
        /// the method steps past it and reads the property word. When assigning, it skips one more
        /// word before evaluating the right-hand expression. The returned MethodReturn carries the
        /// advanced place, and for reads also the value as text.
        /// </summary>
        protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
        {
            // name must already be a key in htControls, and the cast assumes the wrapped control
            // is a CEnhancedNumUpDown.
            WrapControl wControl = (WrapControl)CRunner.htControls[name];
            CEnhancedNumUpDown num = (CEnhancedNumUpDown)wControl.control;
            place.WordI++;
            Word nProperty = CRunner.nextWord(true, ref place);
            string property = nProperty.Value;
            if (assign)
                place.WordI++;
            // Shared properties are tested first, so a name in htSharedProperties is handled there
            // even if it also matches a case below.
            if (CRunner.htSharedProperties.Contains(property))
            {
                return CRunner.SharedProperties(num, property, ref place, assign, ref locals);
            }
            else
            {
                switch (property)
                {
                    case "value":
                        if (assign)
                        {
                            RunReturn runReturn = CRunner.RunCode(place, false, true, ref locals);
                            place = runReturn.place;
                            // The result is taken from vDouble and cast to decimal; an explicit
                            // double-to-decimal cast throws OverflowException for NaN, infinity or
                            // magnitudes beyond decimal's range.
                            num.Value = (decimal)runReturn.vDouble;
                            return new MethodReturn(place);
                        }
                        else
                        {
                            // Reads format the decimal with the runner's culture and return it in
                            // the string slot of the MethodReturn.
                            return new MethodReturn(place, num.Value.ToString(CRunner.cul), 0);
                        }
                    case "minimum":
                        if (assign)
                        {
                            RunReturn runReturn = CRunner.RunCode(place, false, true, ref locals);
                            place = runReturn.place;
                            num.Minimum = (decimal)runReturn.vDouble;
                            return new MethodReturn(place);
                        }
                        else
                        {
                            return new MethodReturn(place, num.Minimum.ToString(CRunner.cul), 0);
                        }
                    case "maximum":
                        if (assign)
                        {
                            RunReturn runReturn = CRunner.RunCode(place, false, true, ref locals);
                            place = runReturn.place;
                            num.Maximum = (decimal)runReturn.vDouble;
                            return new MethodReturn(place);
                        }
                        else
                        {
                            return new MethodReturn(place, num.Maximum.ToString(CRunner.cul), 0);
                        }
                    case "increment":
                        if (assign)
                        {
                            RunReturn runReturn = CRunner.RunCode(place, false, true, ref locals);
                            place = runReturn.place;
                            num.Increment = (decimal)runReturn.vDouble;
                            return new MethodReturn(place);
                        }
                        else
                        {
                            return new MethodReturn(place, num.Increment.ToString(CRunner.cul), 0);
                        }
                }
            }
            // An unrecognized property name falls through to an empty MethodReturn here, whereas
            // TzorProperty throws for the same case.
            return new MethodReturn();
        }


        /// <summary>
        /// Subscribes only when the script defines a sub keyed "&lt;name&gt;_valuechanged", so
        /// controls without a handler never trigger script calls; names are already lower case at
        /// this point.
        /// </summary>
        private void AddEvents(CEnhancedNumUpDown num)
        {           
            if (CRunner.htSubs.Contains(num.name + "_valuechanged"))
            {
                num.ValueChanged +=
                    new System.EventHandler(ValueChanged);
            }
        }


        /// <summary>
        /// Attaches a handler on request by event name; "valuechanged" is the only name acted on,
        /// and any other is ignored.
        /// </summary>
        public override void AddRunTimeEvent(object sender, string eventName)
        {
            CEnhancedNumUpDown num = (CEnhancedNumUpDown)sender;
          
            switch (eventName)
            {
                case "valuechanged":
                    num.ValueChanged +=
                        new System.EventHandler(ValueChanged);
                    break;
            }
        }


        /// <summary>
        /// Looks up the sub's start place under the same key that AddEvents tested, and runs it
        /// with one local, "sender", set to the control's name.
        /// </summary>
        private void ValueChanged(object sender, EventArgs e)
        {
            CEnhancedNumUpDown num = (CEnhancedNumUpDown)sender;
            Place place = (Place)CRunner.htSubs[num.name + "_valuechanged"];
            Hashtable newLocal = new Hashtable();
            newLocal.Add("sender", num.name);          
            CRunner.StartSub(place, newLocal);
        }


        /// <summary>
        /// Builds a control from a designer description string that NumUpDownGetProperties splits
        /// into position, size, value, maximum, colour and flags; Minimum and Increment keep the
        /// control's defaults.
        /// </summary>
        public void ShortAdd(string s)
        {
            CEnhancedNumUpDown num = new CEnhancedNumUpDown();
            int top, left, width, value, maximum;
            string sname, parent;
            bool enabled, visible;
            System.Drawing.Color backcolor;
            CBuildDesigner.NumUpDownGetProperties(s, out parent, out sname, out left, out top, out width, out value,
                out maximum, out backcolor, out enabled, out visible);
            // Lower-casing keeps the htControls key and the "_valuechanged" sub key consistent
            // with the lower-cased names used elsewhere.
            num.name = sname.ToLower(CRunner.cul);
            num.Left = left;
            num.Top = top;
            num.Width = width;
            // Maximum is assigned before Value, so the stored value is checked against the
            // described maximum rather than the earlier one.
            num.Maximum = maximum;
            num.Value = value;
            num.BackColor = backcolor;
            num.Enabled = enabled;
            num.Visible = visible;
            // Hashtable.Add throws ArgumentException if a control with this name is already
            // registered.
            CRunner.htControls.Add(num.name, new WrapControl(num, this));
            // If parent is not a key, the indexer returns null and reading .control throws
            // NullReferenceException.
            System.Windows.Forms.Control fparent = (System.Windows.Forms.Control)((WrapControl)CRunner.htControls[parent]).control;
            fparent.Controls.Add(num);
            AddEvents(num);
        }


        /// <summary>
        /// Parses the script arguments parent, name, left, top and width in that order, skipping
        /// one word before each, then creates a visible control with range 0 to 100 and value 0.
        /// </summary>
        public MethodReturn addNumUpDown(Place place, ref Locals locals)
        {
            place.WordI++;
            string name;
            string parent;
            int left;
            int top;
            int width;

            Word word_parent = CRunner.nextWord(false, ref place);
            // A bare word that is an immediate and already names a control is taken literally as
            // the parent; anything else is evaluated as an expression, and its string result is
            // used as the parent name.
            if ((word_parent.KeyWord & CConstants.Immediate) == CConstants.Immediate &&
                CRunner.htControls.Contains(word_parent.Value.ToLower(CRunner.cul)))
            {
                parent = CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul);
            }
            else
            {
                RunReturn runReturn = CRunner.RunCode(place, true, true, ref locals);
                place = runReturn.place;
                parent = runReturn.vString.ToLower(CRunner.cul);
            }

            place.WordI++;
            RunReturn runReturn2 = CRunner.RunCode(place, true, true, ref locals);
            place = runReturn2.place;
            // The name comes from the string result; the coordinates below come from vDouble, and
            // the int casts truncate toward zero, so 10.7 gives 10 and -2.5 gives -2.
            name = runReturn2.vString.ToLower(CRunner.cul);

            place.WordI++;
            runReturn2 = CRunner.RunCode(place, false, true, ref locals);
            place = runReturn2.place;
            left = (int)runReturn2.vDouble;

            place.WordI++;
            runReturn2 = CRunner.RunCode(place, false, true, ref locals);
            place = runReturn2.place;
            top = (int)runReturn2.vDouble;

            place.WordI++;
            runReturn2 = CRunner.RunCode(place, false, true, ref locals);
            place = runReturn2.place;
            width = (int)runReturn2.vDouble;

            // Steps past the word after width so the returned place points beyond this statement's
            // arguments.
            place.WordI++;

            CEnhancedNumUpDown num = new CEnhancedNumUpDown();
            // Registration happens before the properties are set; a duplicate name throws here,
            // before anything is attached to the parent.
            CRunner.htControls.Add(name, new WrapControl(num, this));
            num.name = name;
            num.Left = left;
            num.Top = top;
            num.Width = width;
            num.Visible = true;
            num.Value = 0;
            num.Maximum = 100;
            num.Minimum = 0;
            System.Windows.Forms.Control fparent = (System.Windows.Forms.Control)((WrapControl)CRunner.htControls[parent]).control;
            fparent.Controls.Add(num);

            AddEvents(num);
            return new MethodReturn(place);
        }


        /// <summary>
        /// Emits C# instead of building a control: global receives a field declaration, and init
        /// receives construction, property assignments, event wiring, parenting and registration in
        /// generated htControls.
        /// </summary>
        public void Tzor(System.Text.StringBuilder global, System.Text.StringBuilder init, string s)
        {
            // Records the control's source file name in htAddCode once; the Contains check avoids
            // the exception Hashtable.Add raises for a repeated key.
            if (!CRunner.CMesharsher.htAddCode.Contains("CEnhancedNumUpDown.cs"))
            {
                CRunner.CMesharsher.htAddCode.Add("CEnhancedNumUpDown.cs", null);
            }
            int left;
            int top;
            int width;
            int value;
            int maximum;
            string sParent, sName;
            bool enabled;
            bool visible;
            System.Drawing.Color backColor;
            CBuildDesigner.NumUpDownGetProperties(s, out sParent, out sName, out left, out top, out width, out value,
                out maximum, out backColor, out enabled, out visible);
            // Generated identifiers get an underscore prefix and are lower-cased, so "Num1"
            // becomes "_num1"; the parent reference below gets the same underscore prefix.
            sName = "_" + sName.ToLower(CRunner.cul);
            // Remove then Add replaces any earlier entry for this name instead of throwing; the
            // wrapper holds no live control, only this handler, so later property translation can
            // find it.
            CRunner.htControls.Remove(sName);
            CRunner.htControls.Add(sName, new WrapControl(null, this));
            global.Append("CEnhancedNumUpDown " + sName + " = null;\r\n");
            init.Append(sName + " = new CEnhancedNumUpDown(this);\r\n");
            init.Append(sName + ".name = \"" + sName + "\";\r\n");
            init.Append(sName + ".Left = " + left.ToString(CRunner.cul) + ";\r\n");
            init.Append(sName + ".Top = " + top.ToString(CRunner.cul) + ";\r\n");
            init.Append(sName + ".Width = " + width.ToString(CRunner.cul) + ";\r\n");
            init.Append(sName + ".Maximum = " + maximum.ToString(CRunner.cul) + ";\r\n");
            init.Append(sName + ".Value = " +
                value.ToString(CRunner.cul) + ";\r\n");
            // The colour is written as its ARGB integer, so the generated code rebuilds it with
            // Color.FromArgb.
            init.Append(sName + ".BackColor = Color.FromArgb(" + backColor.ToArgb()
                .ToString(CRunner.cul) + ");\r\n");
            // bool.ToString yields "True" or "False"; lower-casing turns these into the C#
            // literals true and false.
            init.Append(sName + ".Enabled = " +
                enabled.ToString(CRunner.cul).ToLower(CRunner.cul) + ";\r\n");
            init.Append(sName + ".Visible = " +
                visible.ToString(CRunner.cul).ToLower(CRunner.cul) + ";\r\n");
            init.Append(sName + ".AddEvents();\r\n");
            init.Append("_" + sParent + ".Controls.Add(" + sName + ");\r\n");
            init.Append("htControls.Add(\"" + sName + "\"," + sName + ");\r\n");
        }


        /// <summary>
        /// Appends C# text for reading or assigning one property of the generated field name. For
        /// reads, rString selects the string form (ToString(cul)) or the numeric form (a double
        /// cast). For assignments, TzorCode translates the right-hand side inside an "(int)(...)"
        /// wrapper; for example, assigning to value on "_n" yields "_n.Value = (int)(" plus the
        /// translated expression plus ")".
        /// </summary>
        public void TzorProperty(System.Text.StringBuilder data, ref Place place, bool rString, string name,
            bool assign)
        {
            place.WordI++;
            Word nProperty = CRunner.nextWord(true, ref place);
            string property = nProperty.Value;
            if (assign)
                place.WordI++;

            // The specific cases are tried before shared properties here, which is the reverse of
            // the order in Property.
            switch (property)
            {
                case "value":
                    if (assign)
                    {
                        // The (int) cast truncates in generated code, so an assigned 2.5 becomes
                        // 2, while the interpreter's decimal conversion in Property keeps 2.5.
                        data.Append(name + ".Value = (int)(");
                        CRunner.CMesharsher.TzorCode(ref place, false, data, true);
                        data.Append(")");
                    }
                    else
                    {
                        if (rString)
                        {
                            data.Append(name + ".Value.ToString(cul)");
                        }
                        else
                        {
                            data.Append("(double)" + name + ".Value");
                        }
                    }
                    return;
                case "minimum":
                    if (assign)
                    {
                        data.Append(name + ".Minimum = (int)(");
                        CRunner.CMesharsher.TzorCode(ref place, false, data, true);
                        data.Append(")");
                    }
                    else
                    {
                        if (rString)
                        {
                            data.Append(name + ".Minimum.ToString(cul)");
                        }
                        else
                        {
                            data.Append("(double)" + name + ".Minimum");
                        }
                    }
                    return;
                case "maximum":
                    if (assign)
                    {
                        data.Append(name + ".Maximum = (int)(");
                        CRunner.CMesharsher.TzorCode(ref place, false, data, true);
                        data.Append(")");
                    }
                    else
                    {
                        if (rString)
                        {
                            data.Append(name + ".Maximum.ToString(cul)");
                        }
                        else
                        {
                            data.Append("(double)" + name + ".Maximum");
                        }
                    }
                    return;
                case "increment":
                    if (assign)
                    {
                        data.Append(name + ".Increment = (int)(");
                        CRunner.CMesharsher.TzorCode(ref place, false, data, true);
                        data.Append(")");
                    }
                    else
                    {
                        if (rString)
                        {
                            data.Append(name + ".Increment.ToString(cul)");
                        }
                        else
                        {
                            data.Append("(double)" + name + ".Increment");
                        }
                    }
                    return;
                default:
                    if (CRunner.htSharedProperties.Contains(property))
                    {
                        CRunner.CMesharsher.SharedProperties(property, data, ref place, rString, name, assign);
                        break;
                    }
                    // A property that is neither specific nor shared stops translation with an
                    // exception.
                    throw new Exception("Unknown property.");
            }
        }
    }
}
