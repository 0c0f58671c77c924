// Stand-in for the LitDev extension to Small Basic (namespace LitDev), which no registry serves.
// Written from this program's calls: only the members that src/app.cs uses, doing their work on Windows Forms.
using Microsoft.SmallBasic.Library;

namespace LitDev
{
  public static class LDWindows
  {
    static int windows;

    // Opens a new graphics window and makes it the current one for every later GraphicsWindow and Controls call.
    public static Primitive Create()
    {
      GraphicsWindow.current = new Window { Name = "Window" + ++windows, ClientSize = new System.Drawing.Size(640, 480) };
      GraphicsWindow.current.Show();
      return GraphicsWindow.current.Name;
    }
  }

  public static class LDGraphicsWindow
  {
    public static Primitive ExitOnClose { set => GraphicsWindow.current.exitOnClose = Primitive.ConvertToBoolean(value); }
  }

  public static class LDProcess
  {
    public static Primitive Start(Primitive path, Primitive arguments) => System.Diagnostics.Process.Start(path.ToString(), arguments.ToString()).Id;
  }
}
