/*
 * Drives the built program through its own entry point and checks its windows, buttons and files.
 * The static initializers run Start once for all tests: it writes a four-key gesture_map.txt,
 * invokes the "app" assembly's entry point on a background STA thread, and polls the open forms
 * every 100 ms, up to 100 times, for the main window. Every access to a control goes through
 * main.Invoke, so it runs on the program's own thread. The tests share the running program and the
 * map file, and the Run test reads the map at run time, so it holds whatever order the tests run
 * in.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The program starts once, through its own start on an STA thread of its own, for all the job tests.
public class AppTests
{
  static readonly string folder = AppDomain.CurrentDomain.BaseDirectory;
  static readonly string map = Path.Combine(folder, "gesture_map.txt");
  static readonly Form main = Start();

  static Form Start()
  {
    // Written before the program starts, so these are the keys it loads.
    File.WriteAllLines(map, new[] { "s", "a", "d", "w" });
    var program = new Thread(() => Assembly.Load("app").EntryPoint.Invoke(null, null)) { IsBackground = true };
    program.SetApartmentState(ApartmentState.STA);
    program.Start();
    for (int i = 0; i < 100; i++, Thread.Sleep(100))
    {
      Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Hand gesture recogination");
      if (form == null) continue;
      // An empty Invoke returns only once the program's thread is pumping messages for the form,
      // so later Invoke calls do not race its start.
      form.Invoke(new Action(() => { }));
      return form;
    }
    throw new TimeoutException("the main window did not open");
  }

  static T OnProgram<T>(Func<T> job) => (T)main.Invoke(job);

  /// <summary>
  /// Sorting by Top makes index 1 the second button from the top, the one for the second map line.
  /// </summary>
  static Button[] Buttons(Form form, string caption) => OnProgram(() => form.Controls.OfType<Button>().Where(b => b.Text == caption).OrderBy(b => b.Top).ToArray());

  static void Click(Button button) => main.Invoke(new Action(button.PerformClick));

  // A key press as Windows Forms hands it to the control that has the focus.
  static void PressKey(Control control, Keys key) => main.Invoke(new Action(() =>
  {
    // 0x100 is WM_KEYDOWN, and PreProcessMessage passes it through ProcessCmdKey, where the
    // graphics window records LastKey.
    Message press = Message.Create(control.Handle, 0x100, (IntPtr)key, IntPtr.Zero);
    control.PreProcessMessage(ref press);
  }));

  [Fact]
  public void StartOpensTheMainWindowWithRunAndSettings()
  {
    Assert.Equal("Hand gesture recogination", OnProgram(() => main.Text));
    Assert.Single(Buttons(main, "Run"));
    Assert.Single(Buttons(main, "Settings"));
  }

  [Fact]
  public void SetStoresThePressedKeyAndOkSavesTheKeys()
  {
    Click(Buttons(main, "Settings")[0]);
    Form settings = OnProgram(() => Application.OpenForms.Cast<Form>().Last(f => f.Text == "Settings"));
    PressKey(Buttons(settings, "Set")[1], Keys.J);
    Click(Buttons(settings, "Set")[1]);
    Click(Buttons(settings, "   Ok   ")[0]);
    Assert.Equal(new[] { "s", "j", "d", "w" }, File.ReadAllLines(map));

    main.Invoke(new Action(settings.Close));
    // Closing Settings must not end the program, so the main window has to stay open.
    Assert.Contains(main, OnProgram(() => Application.OpenForms.Cast<Form>().ToArray()));
  }

  [Fact]
  public void RunStartsTheRecognizerWithTheKeysOfGestureMap()
  {
    string log = Path.Combine(folder, "runapp.log");
    File.Delete(log);
    string[] keys = File.ReadAllLines(map);
    Click(Buttons(main, "Run")[0]);
    // Waits up to ten seconds for the log to hold at least one full line.
    for (int i = 0; i < 100 && !(File.Exists(log) && File.ReadAllText(log).Contains("\n")); i++) Thread.Sleep(100);
    Assert.Equal($"loaded: down={keys[0]} left={keys[1]} right={keys[2]} up={keys[3]}", File.ReadLines(log).First());
  }
}
