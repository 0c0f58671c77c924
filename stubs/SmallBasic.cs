// Stand-in for Microsoft's Small Basic library (Microsoft.SmallBasic.Library), which no registry serves.
// Written from this program's calls: only the members that src/app.cs uses, doing their work on Windows Forms.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Microsoft.SmallBasic.Library
{
  public delegate void SmallBasicCallback();

  public struct Primitive
  {
    readonly string text;

    Primitive(string text) { this.text = text; }

    bool TryNumber(out double number) => double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number);

    internal double Number { get { TryNumber(out double number); return number; } }

    static Primitive Truth(bool value) => value ? "True" : "False";

    public static implicit operator Primitive(string text) => new Primitive(text);
    public static implicit operator Primitive(double number) => new Primitive(number.ToString(CultureInfo.InvariantCulture));

    public static Primitive operator +(Primitive a, Primitive b) => a.TryNumber(out double x) && b.TryNumber(out double y) ? x + y : (Primitive)(a.text + b.text);
    public static Primitive operator -(Primitive a, Primitive b) => a.Number - b.Number;
    public static Primitive operator *(Primitive a, Primitive b) => a.Number * b.Number;
    public static Primitive operator /(Primitive a, Primitive b) => a.Number / b.Number;
    public static Primitive operator ==(Primitive a, Primitive b) => Truth(a.TryNumber(out double x) && b.TryNumber(out double y) ? x == y : a.ToString() == b.ToString());
    public static Primitive operator !=(Primitive a, Primitive b) => Truth(!ConvertToBoolean(a == b));

    public static bool ConvertToBoolean(Primitive value) => string.Equals(value.text, "True", StringComparison.OrdinalIgnoreCase);

    // An array is its text, "index=value;" for each item, as Small Basic writes it.
    public static Primitive SetArrayValue(Primitive value, Primitive array, Primitive index)
    {
      string key = index.ToString() + "=";
      // An empty value is stored here as "index=;", whereas Small Basic removes the item from the
      // array when it is set to an empty value.
      return string.Concat(array.ToString().Split(';').Where(item => item != "" && !item.StartsWith(key)).Select(item => item + ";")) + key + value.ToString() + ";";
    }

    public override string ToString() => text ?? "";
  }

  // A graphics window: what is drawn on it stays until Clear, and its keys reach LastKey, whichever control has the focus.
  internal sealed class Window : Form
  {
    internal bool exitOnClose = true;
    internal Color brush = Color.Black;
    internal readonly List<Action<Graphics>> drawings = new List<Action<Graphics>>();

    protected override void OnPaint(PaintEventArgs e) => drawings.ForEach(draw => draw(e.Graphics));

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      GraphicsWindow.LastKey = (keyData & Keys.KeyCode).ToString();
      return base.ProcessCmdKey(ref msg, keyData);
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
      if (exitOnClose) Application.ExitThread();
    }
  }

  public static class GraphicsWindow
  {
    internal static Window current;

    public static Primitive LastKey { get; internal set; }
    public static Primitive Title { set => current.Text = value.ToString(); }
    public static Primitive Width { set => current.ClientSize = new Size((int)value.Number, current.ClientSize.Height); }
    public static Primitive Height { set => current.ClientSize = new Size(current.ClientSize.Width, (int)value.Number); }
    public static Primitive FontSize { set => current.Font = new Font(current.Font.FontFamily, (float)value.Number, GraphicsUnit.Pixel); }
    /// <summary>
    /// Only color names are recognised here: a hex string such as "#FF0000", which Small Basic
    /// accepts, makes Color.FromName give an unknown color with zero alpha, so text drawn with it
    /// is invisible.
    /// </summary>
    public static Primitive BrushColor { set => current.brush = Color.FromName(value.ToString()); }

    public static void Show()
    {
      if (current == null) current = new Window();
      current.Show();
    }

    public static void DrawBoundText(Primitive x, Primitive y, Primitive width, Primitive text)
    {
      Window window = current;
      Font font = window.Font;
      Color color = window.brush;
      window.drawings.Add(graphics =>
      {
        using (var brush = new SolidBrush(color))
          graphics.DrawString(text.ToString(), font, brush, new RectangleF((float)x.Number, (float)y.Number, (float)width.Number, window.ClientSize.Height));
      });
      window.Invalidate();
    }

    public static void Clear()
    {
      current.drawings.Clear();
      current.Controls.Clear();
      current.Focus();
      current.Invalidate();
    }
  }

  public static class Controls
  {
    static int buttons;

    public static Primitive LastClickedButton { get; private set; }

    public static event SmallBasicCallback ButtonClicked;

    public static Primitive AddButton(Primitive caption, Primitive left, Primitive top)
    {
      var button = new Button { Name = "Button" + ++buttons, Text = caption.ToString(), Font = GraphicsWindow.current.Font, AutoSize = true, Left = (int)left.Number, Top = (int)top.Number };
      button.Click += (sender, e) =>
      {
        LastClickedButton = button.Name;
        ButtonClicked?.Invoke();
      };
      GraphicsWindow.current.Controls.Add(button);
      return button.Name;
    }

    public static void SetSize(Primitive control, Primitive width, Primitive height)
    {
      Control button = GraphicsWindow.current.Controls[control.ToString()];
      button.AutoSize = false;
      button.Size = new Size((int)width.Number, (int)height.Number);
    }
  }

  public static class TextWindow
  {
    // Waits for a key only when the text window has been shown, and this program never shows it.
    public static void PauseIfVisible() { }
  }

  public static class Program
  {
    public static Primitive Directory => AppDomain.CurrentDomain.BaseDirectory.TrimEnd(System.IO.Path.DirectorySeparatorChar);
  }

  public static class Text
  {
    public static Primitive ConvertToLowerCase(Primitive text) => text.ToString().ToLowerInvariant();
  }

  public static class File
  {
    static List<string> Lines(Primitive filePath) => System.IO.File.Exists(filePath.ToString()) ? System.IO.File.ReadAllLines(filePath.ToString()).ToList() : new List<string>();

    public static Primitive ReadLine(Primitive filePath, Primitive lineNumber)
    {
      List<string> lines = Lines(filePath);
      int number = (int)lineNumber.Number;
      return number >= 1 && number <= lines.Count ? lines[number - 1] : "";
    }

    /// <summary>
    /// Small Basic's File.WriteLine returns "SUCCESS" or "FAILED" and records errors in
    /// File.LastError, while this stub returns nothing and lets any IO exception escape.
    /// </summary>
    public static void WriteLine(Primitive filePath, Primitive lineNumber, Primitive contents)
    {
      List<string> lines = Lines(filePath);
      int number = (int)lineNumber.Number;
      while (lines.Count < number) lines.Add("");
      lines[number - 1] = contents.ToString();
      System.IO.File.WriteAllLines(filePath.ToString(), lines);
    }
  }
}

namespace Microsoft.SmallBasic.Library.Internal
{
  public static class SmallBasicApplication
  {
    public static void BeginProgram() => System.Windows.Forms.Application.EnableVisualStyles();

    public static void EndProgram()
    {
      if (System.Windows.Forms.Application.OpenForms.Count > 0) System.Windows.Forms.Application.Run();
    }
  }
}
