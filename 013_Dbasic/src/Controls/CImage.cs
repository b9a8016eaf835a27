/*
 * Drives picture controls for the script interpreter in three ways. addImage builds one from
 * script arguments at run time, ShortAdd builds one from a designer description string, and Tzor
 * and TzorProperty write C# source that recreates the control in generated code. Each live control
 * is stored in CRunner.htControls under its lowercase name, wrapped with this handler, so Property
 * can later find it by name and read or set image, mode and loadpicture, passing other listed
 * names to the shared property code. LoadPicture is where the mode string becomes a size mode and
 * the file string becomes a bitmap.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using Dbasic.EnhancedControls;

namespace Dbasic.Controls {
  public class CImage:CControls, ITzorControl {

    public CImage(CRunner CRunner):base(CRunner) {}
    #region helper functions

    /// <summary>
    /// Entered with place on the control name. The first step moves to the property word, and on
    /// assignment one more word is skipped so RunCode starts on the value expression. A name that
    /// is neither handled here nor in htSharedProperties returns the place with no value.
    /// </summary>
    protected override MethodReturn Property(string name,Place place,bool assign,ref Locals locals) {
      // The name must already be a key in htControls whose wrapped control is a CEnhancedImage.
      CEnhancedImage SubClass = (CEnhancedImage)((WrapControl)CRunner.htControls[name]).control;

      place.WordI++;
      string prop=CRunner.nextWord(true,ref place).Value;
      if(assign) place.WordI++;

      switch(prop) {
        case "loadpicture": {
          // loadpicture evaluates a file expression, stores it and reloads, then moves one more
          // word past the expression, which the other cases do not do.
          RunReturn runReturn = CRunner.RunCode(place,true,true,ref locals);
          place = runReturn.place;
          SubClass.picFile = runReturn.vString;
          LoadPicture(SubClass);
          place.WordI++;
          return new MethodReturn(place);
        }
        case "image" : {
          if(assign) {
            RunReturn runReturn = CRunner.RunCode(place,true,true,ref locals);
            place = runReturn.place;
            SubClass.picFile = runReturn.vString;
            // An empty string clears the shown picture instead of loading, and picFile is also
            // left empty, so a later mode change reloads nothing.
            if(runReturn.vString.Length==0) {
              SubClass.Image = null;
            } else {
              LoadPicture(SubClass);
            }
            return new MethodReturn(place);
          } 
          // Reading image returns no picture data as a string: the object goes to
          // CRunner.returnObject and the value is the control name wrapped as "~name.", e.g.
          // "~img1." for img1.
          CRunner.returnObject = SubClass.ReturnImage;
          return new MethodReturn(place,"~"+SubClass.name+".");
        }
        case "mode": {
          if(assign) {
            RunReturn runReturn = CRunner.RunCode(place,true,true,ref locals);
            place = runReturn.place;
            // Changing mode reapplies the size mode and, if a file is set, reloads the bitmap from
            // it.
            SubClass.imageMode = runReturn.vString;
            LoadPicture(SubClass);
            return new MethodReturn(place);
          } 
          return new MethodReturn(place,SubClass.imageMode);
        }
      }

      if(CRunner.htSharedProperties.Contains(prop)) {
        return CRunner.SharedProperties(SubClass,prop,ref place,assign,ref locals);
      } else {
        return new MethodReturn(place);
      }
    }
    #endregion
    #region Add
    /// <summary>
    /// Arguments are read in the order container, name, left, top, width, height, with one word
    /// skipped before each argument after the first.
    /// </summary>
    public MethodReturn addImage(Place place,ref Locals locals) {
      
      #region Read Input

      place.WordI++;
      
      CEnhancedImage SubClass;
      RunReturn runReturn;
      string name,cont;      
      int left;
      int top;
      int height;
      int width; 

      Word word=CRunner.nextWord(false,ref place);

      // A container written as a bare word that already names a control is taken literally, and
      // anything else is evaluated as a string expression, so both a plain name and a computed
      // name work.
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
      // The int cast truncates toward zero, so 12.9 becomes 12; the same holds for top, width and
      // height.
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

      Color back = Color.Beige;
      
      ++place.WordI;
      #endregion Read Input
      SubClass = new CEnhancedImage();
      // Hashtable.Add throws if the lowercase name is already used, so each name must be unique
      // across all controls.
      CRunner.htControls.Add(name,new WrapControl(SubClass,this));
      SubClass.name = name;
      SubClass.Left = left;
      SubClass.Top = top;
      SubClass.Height = height;
      SubClass.Width = width;
      SubClass.BackColor = back;
      SubClass.Visible = true;

      // The container must already be in htControls; the new image becomes one of its child
      // controls.
      Control cont2=(Control)((WrapControl)CRunner.htControls[cont]).control;
      cont2.Controls.Add(SubClass);
      AddEvents(SubClass);
      return new MethodReturn(place);
    }
    /// <summary>
    /// Click is wired only when the script defines a sub named name_click, e.g. img1_click, so
    /// images without one raise nothing.
    /// </summary>
    private void AddEvents(CEnhancedImage img) {
      if(CRunner.htSubs.Contains(img.name+"_click")) img.Click += new System.EventHandler(Click);
    }
    /// <summary>
    /// Attaches a handler later by event name; only "click" is recognised and any other name is
    /// ignored.
    /// </summary>
    public override void AddRunTimeEvent(object sender, string eventName) {
      CEnhancedImage SubClass = (CEnhancedImage)sender;

      switch(eventName) {
        case "click":
          SubClass.Click += new System.EventHandler(Click);
          break;
      }
      
    }
    #endregion Add
    /// <summary>
    /// The sub is looked up by the same name_click key used when wiring, and it receives only the
    /// control name as "sender".
    /// </summary>
    private void Click(object sender,EventArgs e) {
      CEnhancedImage SubClass = (CEnhancedImage)sender;
      Place _place = (Place)CRunner.htSubs[SubClass.name + "_click"];
      Hashtable passParameters = new Hashtable();
      passParameters.Add("sender",SubClass.name);
      CRunner.StartSub(_place,passParameters);
    } 
    /// <summary>
    /// s is a designer description split by CBuildDesigner.ImageGetProperties; unlike addImage this
    /// path also sets mode, back colour, enabled, visible and the picture file.
    /// </summary>
    public void ShortAdd(string s) {
      CEnhancedImage SubClass = new CEnhancedImage();
      
      int width;
      int height;
      int left;
      int top;
      string text;
      string name,cont;
      string imageMode;
      Color backColor;
      bool visible;
      bool enabled;

      CBuildDesigner.ImageGetProperties(s,out cont,out name,out left,out top,out width,out height,out imageMode
        ,out text,out backColor,out enabled,out visible
        );
      #region Set Properties
      SubClass.name = name.ToLower(CRunner.cul);
      SubClass.Left = left;
      SubClass.Top = top;
      SubClass.Width = width;
      SubClass.Height = height;
      SubClass.imageMode = imageMode;
      SubClass.BackColor = backColor;
      SubClass.Enabled = enabled;
      SubClass.Visible = visible;
      SubClass.picFile = text;
      // LoadPicture runs only when a file is given, so with an empty file the mode string is
      // stored but the size mode is not applied.
      if(text.Length > 0) {
        LoadPicture(SubClass);
      }
      #endregion
      CRunner.htControls.Add(SubClass.name,new WrapControl(SubClass,this));
      Control cont2=(Control)((WrapControl)CRunner.htControls[cont]).control;
      cont2.Controls.Add(SubClass);
      AddEvents(SubClass);
    }
    /// <summary>
    /// The mode is compared in lowercase under CRunner.cul: "CStretchImage" stretches,
    /// "CCenterImage" centres, and any other text, including an empty one, gives Normal.
    /// </summary>
    private void LoadPicture(CEnhancedImage img) {
      switch(img.imageMode.ToLower(CRunner.cul)) {
        case "cstretchimage": img.SizeMode = PictureBoxSizeMode.StretchImage; break;
        case "ccenterimage": img.SizeMode = PictureBoxSizeMode.CenterImage; break;
        default: img.SizeMode = PictureBoxSizeMode.Normal; break;
      }
      // With an empty file the current Image is left as it is.
      if(img.picFile.Length > 0) {
        img.Image = CRunner.BitmapFromString(img.picFile);
      }
    }
    /// <summary>
    /// Writes C# for one image: global receives the field declaration and init the statements that
    /// build, configure, attach and register the control.
    /// </summary>
    public void Tzor(StringBuilder global,StringBuilder init,string s) {
      #region
      // The support source is listed once; the Contains check keeps a second image from adding a
      // duplicate key.
      if(!CRunner.CMesharsher.htAddCode.Contains("CEnhancedImage.cs")) {
        CRunner.CMesharsher.htAddCode.Add("CEnhancedImage.cs",null);
      }
      #endregion
      int width;
      int height;
      int left;
      int top;
      string text;
      string name,cont;
      string imageMode;
      Color backColor;
      bool visible;
      bool enabled;

      CBuildDesigner.ImageGetProperties(s,out cont,out name,out left,out top,out width,out height,out imageMode
        ,out text,out backColor,out enabled,out visible
        );
      
      // Generated names gain a leading underscore, e.g. Img1 becomes _img1. Any earlier entry is
      // removed first so the Add cannot hit a duplicate, and a null control is stored because the
      // real one only exists in the generated program.
      name = "_" + name.ToLower(CRunner.cul);
      CRunner.htControls.Remove(name);
      CRunner.htControls.Add(name,new WrapControl((CEnhancedImage)null,this));
      global.Append("CEnhancedImage " + name + " = null;\r\n");
      init.Append(name + " = new CEnhancedImage(this);\r\n");
      init.Append(name + ".name = \"" + name + "\";\r\n");
      init.Append(name + ".Left = " + left.ToString(CRunner.cul) + ";\r\n");
      init.Append(name + ".Top = " + top.ToString(CRunner.cul) + ";\r\n");
      init.Append(name + ".Width = " + width.ToString(CRunner.cul) + ";\r\n");
      init.Append(name + ".Height = " + height.ToString(CRunner.cul) + ";\r\n");
      init.Append(name + ".BackColor = Color.FromArgb(" + backColor.ToArgb().ToString(CRunner.cul) + ");\r\n");
      // bool.ToString gives True or False, so it is lowercased into a valid C# literal.
      init.Append(name + ".Enabled = " + enabled.ToString(CRunner.cul).ToLower(CRunner.cul) + ";\r\n");
      init.Append(name + ".Visible = " + visible.ToString(CRunner.cul).ToLower(CRunner.cul) + ";\r\n");
      init.Append(name + ".MyImageMode = \"" + imageMode + "\";\r\n");
      if(text.Length > 0) {
        // Each picture file is recorded once, keyed in lowercase, and the generated code loads it
        // as a resource named "b4p." plus the file text as written.
        if(!CRunner.CMesharsher.htEmbeddedImages.Contains(text.ToLower(CRunner.cul))) CRunner.CMesharsher.htEmbeddedImages.Add(text.ToLower(CRunner.cul),null);
        init.Append(name + ".MyBitmap = Other.GetBitmapFromResource(@\"b4p." + text + "\");\r\n");
      }
      init.Append(name + ".AddEvents();\r\n");
      // The container is referenced with the same underscore prefix that generated control names
      // get.
      init.Append("_" + cont + ".Controls.Add(" + name + ");\r\n");
      init.Append("htControls.Add(\"" + name + "\"," + name + ");\r\n");

    }
    /// <summary>
    /// Only mode has code of its own here. Any other property goes to the shared generator if
    /// htSharedProperties lists it, and otherwise an exception stops generation.
    /// </summary>
    public void TzorProperty(StringBuilder data,ref Place place,bool rString,string name,bool assign) {
      place.WordI++;
      string prop=CRunner.nextWord(true,ref place).Value;
      if(assign) place.WordI++;

      switch(prop) {
        case "mode":
          if(assign) {
            data.Append(name + ".MyImageMode = ");
            CRunner.CMesharsher.TzorCode(ref place,true,data,true);
            return;
          }
          data.Append(name + ".MyImageMode");
          return;
      }

      if(CRunner.htSharedProperties.Contains(prop)) {
        CRunner.CMesharsher.SharedProperties(prop,data,ref place,rString,name,assign );
        return;
      } 
      throw new Exception("Unknown property.");
    }
  }
}
