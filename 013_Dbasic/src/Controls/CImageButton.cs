/*
 * Drives image button controls for the script interpreter in the same three ways as the picture
 * control. addImageButton builds a button from script arguments, ShortAdd builds one from a
 * designer description string, and Tzor and TzorProperty emit C# source for generated code. Each
 * button lives in CRunner.htControls under its lowercase name with this handler, which Property
 * uses to read and set image, mode, transparent and text, passing other listed names to the shared
 * property code. The button holds its bitmap in MyBitmap and is repainted with Refresh after each
 * change. Click, button down and button up each start a script sub named after the control,
 * passing its name as sender.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using Dbasic.EnhancedControls;

namespace Dbasic.Controls {
  public class CImageButton:CControls, ITzorControl {

    public CImageButton(CRunner CRunner):base(CRunner) {}
    #region Helper functions

    /// <summary>
    /// Entered with place on the control name. It steps to the property word and, on assignment,
    /// skips one more word so RunCode starts on the value. An unhandled name not in
    /// htSharedProperties returns the place with no value.
    /// </summary>
    protected override MethodReturn Property(string name,Place place,bool assign,ref Locals locals) {
      CEnhancedImageButton SubClass = (CEnhancedImageButton)((WrapControl)CRunner.htControls[name]).control;

      place.WordI++;
      string prop=CRunner.nextWord(true,ref place).Value;
      if(assign) place.WordI++;

      switch(prop) {
        case "image": {
          if(assign) {
            RunReturn runReturn = CRunner.RunCode(place,true,true,ref locals);
            place = runReturn.place;
            // An empty string removes the bitmap; otherwise BitmapFromString turns the string into
            // the bitmap directly, and no file name is kept as the picture control does.
            if(runReturn.vString.Length==0) {
              SubClass.MyBitmap = null;
            } else {
              SubClass.MyBitmap = CRunner.BitmapFromString(runReturn.vString);
            }
            // Refresh repaints so the change shows at once, and the mode, transparent and text
            // setters do the same.
            SubClass.Refresh();
            return new MethodReturn(place);
          } 
          // As with the picture control, reading image puts the object in CRunner.returnObject and
          // returns "~name.", e.g. "~btn1.".
          CRunner.returnObject = SubClass.ReturnImage;
          return new MethodReturn(place,"~"+SubClass.name+".");
        }
        case "mode": {
          if(assign) {
            RunReturn runReturn = CRunner.RunCode(place,true,true,ref locals);
            place = runReturn.place;
            SubClass.imageMode = runReturn.vString;
            SubClass.Refresh();
            return new MethodReturn(place);
          } 
          return new MethodReturn(place,SubClass.imageMode);
        }
        case "transparent": {
          if(assign) {
            RunReturn runReturn = CRunner.RunCode(place,true,true,ref locals);
            place = runReturn.place;
            // bool.Parse accepts only true or false, in any case and with surrounding spaces, so
            // any other text throws a FormatException.
            SubClass.Transparent = bool.Parse(runReturn.vString.ToLower(CRunner.cul));
            SubClass.Refresh();
            return new MethodReturn(place);
          } 
          // Returned lowercased so a script sees "true" or "false", the same form the setter
          // accepts.
          return new MethodReturn(place,SubClass.Transparent.ToString(CRunner.cul).ToLower(CRunner.cul));
        }
        case "text": {
          if(assign) {
            RunReturn runReturn = CRunner.RunCode(place,true,true,ref locals);
            place = runReturn.place;
            SubClass.Text = runReturn.vString;
            SubClass.Refresh();
            return new MethodReturn(place);
          } 
          return new MethodReturn(place,SubClass.Text);
        }
      }

      if(CRunner.htSharedProperties.Contains(prop)) {
        return CRunner.SharedProperties(SubClass,prop,ref place,assign,ref locals);
      } else {
        return new MethodReturn(place);
      }
    }
    /// <summary>
    /// Each of click, buttondown and buttonup is wired only if a matching sub exists; for example
    /// btn1_buttondown hooks MouseDown.
    /// </summary>
    private void AddEvents(CEnhancedImageButton btn) {
      if(CRunner.htSubs.Contains(btn.name+"_click")) btn.Click += new System.EventHandler(Click);
      if(CRunner.htSubs.Contains(btn.name+"_buttondown")) btn.MouseDown += new System.Windows.Forms.MouseEventHandler(_MouseDown);
      if(CRunner.htSubs.Contains(btn.name+"_buttonup")) btn.MouseUp += new System.Windows.Forms.MouseEventHandler(_MouseUp);
    }
    /// <summary>
    /// Maps script event names to control events after creation; unknown names are ignored.
    /// </summary>
    public override void AddRunTimeEvent(object sender, string eventName) {
      CEnhancedImageButton SubClass = (CEnhancedImageButton)sender;

      switch(eventName) {
        case "click":
          SubClass.Click += new System.EventHandler(Click);
          break;
        case "buttondown":
          SubClass.MouseDown += new System.Windows.Forms.MouseEventHandler(_MouseDown);
          break;
        case "buttonup":
          SubClass.MouseUp += new System.Windows.Forms.MouseEventHandler(_MouseUp);
          break;
      }
    }
    #endregion
    #region events
    /// <summary>
    /// Mouse position and button in e are not passed on; the sub receives only the sender name.
    /// </summary>
    private void _MouseDown(object sender,MouseEventArgs e){
      CEnhancedImageButton SubClass = (CEnhancedImageButton)sender;
      Place _place = (Place)CRunner.htSubs[SubClass.name + "_buttondown"];
      Hashtable passParameters = new Hashtable();
      passParameters.Add("sender",SubClass.name);
      CRunner.StartSub(_place,passParameters);
    }
    private void _MouseUp(object sender,MouseEventArgs e){
      CEnhancedImageButton SubClass = (CEnhancedImageButton)sender;
      Place _place = (Place)CRunner.htSubs[SubClass.name + "_buttonup"];
      Hashtable passParameters = new Hashtable();
      passParameters.Add("sender",SubClass.name);
      CRunner.StartSub(_place,passParameters);
    }
    /// <summary>
    /// Starts the sub stored under name_click, the same key AddEvents checks before wiring this
    /// handler.
    /// </summary>
    private void Click(object sender,EventArgs e) {
      CEnhancedImageButton SubClass = (CEnhancedImageButton)sender;
      Place _place = (Place)CRunner.htSubs[SubClass.name + "_click"];
      Hashtable passParameters = new Hashtable();
      passParameters.Add("sender",SubClass.name);
      CRunner.StartSub(_place,passParameters);
    } 
    #endregion events
    #region Add
    /// <summary>
    /// Splits s with CBuildDesigner.ImageButtonGetProperties, which also yields colours, mode,
    /// image file, transparency, enabled, visible and font size.
    /// </summary>
    public void ShortAdd(string s) {
      CEnhancedImageButton SubClass = new CEnhancedImageButton();
      
      int width;
      int height;
      int left;
      int top;
      string text;
      string name,cont;
      string imageMode;
      Color foreColor;
      Color backColor;
      bool visible;
      bool enabled;
      float fontSize;
      string imageFile;
      bool transparent;

      CBuildDesigner.ImageButtonGetProperties(s,out cont,out name,out left,out top,out width,out height,out text
        ,out backColor,out foreColor,out imageMode,out imageFile,out transparent,out enabled,out visible,out fontSize);

      SubClass.name = name.ToLower(CRunner.cul);
      SubClass.Left = left;
      SubClass.Top = top;
      SubClass.Width = width;
      SubClass.Height = height;
      SubClass.Text = text;
      SubClass.BackColor = backColor;
      SubClass.ForeColor = foreColor;
      SubClass.Enabled = enabled;
      SubClass.Visible = visible;
      SubClass.imageMode = imageMode;
      SubClass.Transparent = transparent;
      // A bitmap is created only when a file string is given, and an empty one leaves MyBitmap
      // unset.
      if(imageFile.Length > 0) {
        SubClass.MyBitmap = CRunner.BitmapFromString(imageFile);
      }
      // Only the size comes from the description; a new Font is built with the current font's name
      // and style.
      SubClass.Font = new Font(SubClass.Font.Name,fontSize,SubClass.Font.Style);

      CRunner.htControls.Add(SubClass.name,new WrapControl(SubClass,this));
      Control cont2=(Control)((WrapControl)CRunner.htControls[cont]).control;
      cont2.Controls.Add(SubClass);
      AddEvents(SubClass);
    }
    /// <summary>
    /// Reads container, name, left, top, width, height and text in that order, skipping one word
    /// before each argument after the first. Colours, visibility and mode get fixed values.
    /// </summary>
    public MethodReturn addImageButton(Place place,ref Locals locals) {
      
      #region Read Input

      CEnhancedImageButton SubClass;
      RunReturn runReturn;
      string name,cont,text;      
      int left;
      int top;
      int height;
      int width; 

      place.WordI++;

      Word word=CRunner.nextWord(false,ref place);

      // A bare word that already names a control is taken as the container literally; anything
      // else is evaluated as a string expression.
      if((word.KeyWord & Other.CConstants.Immediate) == Other.CConstants.Immediate
        && CRunner.htControls.Contains(word.Value.ToLower(CRunner.cul))) {
        cont = CRunner.nextWord(true,ref place).Value.ToLower(CRunner.cul);
      } else {
        runReturn = CRunner.RunCode(place,true,true,ref locals);
        place = runReturn.place;
        cont = (runReturn.vString).ToLower(CRunner.cul);
      }

      ++place.WordI;
      runReturn = CRunner.RunCode(place,true,true,ref locals);
      place = runReturn.place;
      name = (runReturn.vString).ToLower(CRunner.cul);
      
      ++place.WordI;
      runReturn = CRunner.RunCode(place,false,true,ref locals);
      place = runReturn.place;
      // The int cast truncates, so 40.6 becomes 40; the same applies to top, width and height.
      left = (int)runReturn.vDouble;

      ++place.WordI;
      runReturn = CRunner.RunCode(place,false,true,ref locals);
      place = runReturn.place;
      top = (int)runReturn.vDouble;

      ++place.WordI;
      runReturn = CRunner.RunCode(place,false,true,ref locals);
      place = runReturn.place;
      width = (int)runReturn.vDouble;

      ++place.WordI;
      runReturn = CRunner.RunCode(place,false,true,ref locals);
      place = runReturn.place;
      height = (int)runReturn.vDouble;

      ++place.WordI;
      runReturn = CRunner.RunCode(place,true,true,ref locals);
      place = runReturn.place;
      text = (runReturn.vString);

      // Fixed values for properties this call does not take. The mode string is one that the
      // getter returns unchanged.
      Color fore = Color.Black;
      Color back=Color.FromArgb(-2830136);
      // Steps past the text expression before the call returns its place.
      ++place.WordI;
      bool visible = true;
      string imageMode = "cnormalimage";
      #endregion
      SubClass = new CEnhancedImageButton();
      // Hashtable.Add throws on a name already in htControls, so button names must be unique among
      // all controls.
      CRunner.htControls.Add(name,new WrapControl(SubClass,this));
      SubClass.name = name;
      SubClass.Left = left;
      SubClass.Top = top;
      SubClass.Height = height;
      SubClass.Width = width;
      SubClass.Text = text;
      SubClass.BackColor = back;
      SubClass.ForeColor = fore;
      SubClass.Visible = visible;
      SubClass.imageMode = imageMode;

      // The container must already be registered; the button becomes its child control.
      Control cont2=(Control)((WrapControl)CRunner.htControls[cont]).control;
      cont2.Controls.Add(SubClass);
      AddEvents(SubClass);
      return new MethodReturn(place);
    }
    /// <summary>
    /// Writes C# for one button into global (field declaration) and init (construction, properties,
    /// events, attachment and registration).
    /// </summary>
    public void Tzor(StringBuilder global,StringBuilder init,string s) {
      #region
      // The support source is listed once even when many buttons are generated.
      if(!CRunner.CMesharsher.htAddCode.Contains("CEnhancedImageButton.cs")) {
        CRunner.CMesharsher.htAddCode.Add("CEnhancedImageButton.cs",null);
      }
      #endregion
      int width;
      int height;
      int left;
      int top;
      string text;
      string name,cont;
      string imageMode,imageFile;
      Color foreColor;
      Color backColor;
      bool visible;
      bool enabled;
      float fontSize;
      bool transparent;

      CBuildDesigner.ImageButtonGetProperties(s,out cont,out name,out left,out top,out width,out height,out text
        ,out backColor,out foreColor,out imageMode,out imageFile,out transparent,out enabled,out visible,out fontSize);
      
      // The name gains an underscore prefix and replaces any earlier entry with a null-control
      // wrapper, since the real control exists only in the generated program.
      name = "_" + name.ToLower(CRunner.cul);
      CRunner.htControls.Remove(name);
      CRunner.htControls.Add(name,new WrapControl((CEnhancedImageButton)null,this));
      global.Append("CEnhancedImageButton " + name + " = null;\r\n");
      init.Append(name + " = new CEnhancedImageButton(this);\r\n");
      init.Append(name + ".name = \"" + name + "\";\r\n");
      init.Append(name + ".Left = " + left.ToString(CRunner.cul) + ";\r\n");
      init.Append(name + ".Top = " + top.ToString(CRunner.cul) + ";\r\n");
      init.Append(name + ".Width = " + width.ToString(CRunner.cul) + ";\r\n");
      init.Append(name + ".Height = " + height.ToString(CRunner.cul) + ";\r\n");
      // Text is passed through EscapeVerbatim before being placed inside a @"..." literal.
      init.Append(name + ".Text = @\"" + EscapeVerbatim(text) + "\";\r\n");
      init.Append(name + ".BackColor = Color.FromArgb(" + backColor.ToArgb().ToString(CRunner.cul) + ");\r\n");
      init.Append(name + ".ForeColor = Color.FromArgb(" + foreColor.ToArgb().ToString(CRunner.cul) + ");\r\n");
      init.Append(name + ".imageMode = @\"" + imageMode + "\";\r\n");
      // Booleans are lowercased because bool.ToString gives True or False, which are not C#
      // literals.
      init.Append(name + ".Transparent = " + transparent.ToString(CRunner.cul).ToLower(CRunner.cul) + ";\r\n");
      init.Append(name + ".Enabled = " + enabled.ToString(CRunner.cul).ToLower(CRunner.cul) + ";\r\n");
      init.Append(name + ".Visible = " + visible.ToString(CRunner.cul).ToLower(CRunner.cul) + ";\r\n");
      if(imageFile.Length > 0) {
        // Each image file is recorded once, keyed in lowercase, and loaded in generated code from
        // the resource "b4p." plus the file text.
        if(!CRunner.CMesharsher.htEmbeddedImages.Contains(imageFile.ToLower(CRunner.cul))) CRunner.CMesharsher.htEmbeddedImages.Add(imageFile.ToLower(CRunner.cul),null);
        init.Append(name + ".MyBitmap = Other.GetBitmapFromResource(@\"b4p." + imageFile + "\");\r\n");
      }
      // The size is written with a (float) cast for the Font constructor, and the generated code
      // keeps the font's name and style as ShortAdd does.
      init.Append(name + ".Font = new Font(" + name + ".Font.Name,(float)" + fontSize.ToString(CRunner.cul) + "," + name + ".Font.Style);\r\n");

      init.Append(name + ".AddEvents();\r\n");
      init.Append("_" + cont + ".Controls.Add(" + name + ");\r\n");
      init.Append("htControls.Add(\"" + name + "\"," + name + ");\r\n");

    }

    /// <summary>
    /// Only mode and transparent have code of their own here. Other properties, text and image
    /// included, go to the shared generator if listed in htSharedProperties, and otherwise
    /// generation throws.
    /// </summary>
    public void TzorProperty(StringBuilder data,ref Place place,bool rString,string name,bool assign) {
      place.WordI++;
      string prop=CRunner.nextWord(true,ref place).Value;
      if(assign) place.WordI++;
      switch(prop) {
        case "mode":
          if(assign) {
            data.Append(name + ".imageMode = ");
            CRunner.CMesharsher.TzorCode(ref place,true,data,true);
            // Setting mode emits two statements, the assignment and a Refresh call, matching the
            // interpreter's repaint; the Refresh call is appended without a semicolon.
            data.Append(";\r\n");
            data.Append(name + ".Refresh()");
            return;
          }
          data.Append(name + ".imageMode");
          return;
        case "transparent":
          if(assign) {
            // Emits bool.Parse((expr).ToLower(cul)), the same conversion the interpreter applies,
            // so the generated program must have a cul in scope.
            data.Append(name + ".Transparent = bool.Parse((");
            CRunner.CMesharsher.TzorCode(ref place,true,data,true);
            data.Append(").ToLower(cul));\r\n");
            data.Append(name + ".Refresh()");
            return;
          }
          // Reading emits code that yields lowercase "true" or "false", matching the interpreter's
          // getter.
          data.Append(name + ".Transparent.ToString(cul).ToLower(cul)");
          return;
      }

      if(CRunner.htSharedProperties.Contains(prop)) {
        CRunner.CMesharsher.SharedProperties(prop,data,ref place,rString,name,assign );
        return;
      } 
      throw new Exception("Unknown property.");
    }
    #endregion
  }
}
