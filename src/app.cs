internal sealed class _SmallBasicProgram
{
  /// <summary>
  /// Array keyed by direction name, with values 0 for "down", 1 for "left", 2 for "right" and 3 for
  /// "up", filled once at the start of _Main.
  /// </summary>
  private static Microsoft.SmallBasic.Library.Primitive gestures;
  /// <summary>
  /// Full path of the mapping file, set in _Main before loadsettings runs; savesettings writes to
  /// the same path.
  /// </summary>
  private static Microsoft.SmallBasic.Library.Primitive settings_file;
  /// <summary>
  /// Window width, reused by drawsettings for both the title width and the horizontal layout.
  /// </summary>
  private static Microsoft.SmallBasic.Library.Primitive w;
  /// <summary>
  /// Window height, reused by drawsettings to place the rows and the Ok button.
  /// </summary>
  private static Microsoft.SmallBasic.Library.Primitive h;
  /// <summary>
  /// Holds the value returned by LDWindows.Create in opensettings; it starts as an empty string.
  /// </summary>
  private static Microsoft.SmallBasic.Library.Primitive window_settings;
  private static Microsoft.SmallBasic.Library.Primitive button_w;
  private static Microsoft.SmallBasic.Library.Primitive button_h;
  private static Microsoft.SmallBasic.Library.Primitive button_run;
  private static Microsoft.SmallBasic.Library.Primitive button_setting;
  /// <summary>
  /// Name of the control from the most recent click, captured at the top of onbuttonclick.
  /// </summary>
  private static Microsoft.SmallBasic.Library.Primitive button_pressed;
  /// <summary>
  /// Set-button names stay unset until drawsettings first runs, and are replaced with fresh names
  /// on every redraw.
  /// </summary>
  private static Microsoft.SmallBasic.Library.Primitive button_record_down;
  private static Microsoft.SmallBasic.Library.Primitive down_gesture;
  private static Microsoft.SmallBasic.Library.Primitive button_record_left;
  private static Microsoft.SmallBasic.Library.Primitive left_gesture;
  private static Microsoft.SmallBasic.Library.Primitive button_record_right;
  private static Microsoft.SmallBasic.Library.Primitive right_gesture;
  private static Microsoft.SmallBasic.Library.Primitive button_record_up;
  private static Microsoft.SmallBasic.Library.Primitive up_gesture;
  private static Microsoft.SmallBasic.Library.Primitive button_ok_settings;
  /// <summary>
  /// Label column width and row height used by drawsettings for text and button placement.
  /// </summary>
  private static Microsoft.SmallBasic.Library.Primitive lw;
  private static Microsoft.SmallBasic.Library.Primitive lh;
  
  internal static void _Main()
  {
    Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.BeginProgram();
    gestures = Microsoft.SmallBasic.Library.Primitive.SetArrayValue((Microsoft.SmallBasic.Library.Primitive) "down", gestures, (Microsoft.SmallBasic.Library.Primitive) 0d);
    gestures = Microsoft.SmallBasic.Library.Primitive.SetArrayValue((Microsoft.SmallBasic.Library.Primitive) "left", gestures, (Microsoft.SmallBasic.Library.Primitive) 1d);
    gestures = Microsoft.SmallBasic.Library.Primitive.SetArrayValue((Microsoft.SmallBasic.Library.Primitive) "right", gestures, (Microsoft.SmallBasic.Library.Primitive) 2d);
    gestures = Microsoft.SmallBasic.Library.Primitive.SetArrayValue((Microsoft.SmallBasic.Library.Primitive) "up", gestures, (Microsoft.SmallBasic.Library.Primitive) 3d);
    // Builds the file path from the program's directory, so the mapping is found next to the
    // program regardless of the current directory.
    settings_file = Microsoft.SmallBasic.Library.Program.Directory + (Microsoft.SmallBasic.Library.Primitive) "/gesture_map.txt";
    // Must run after settings_file is assigned, since it reads from that path.
    loadsettings();
    Microsoft.SmallBasic.Library.GraphicsWindow.Show();
    Microsoft.SmallBasic.Library.GraphicsWindow.Title = (Microsoft.SmallBasic.Library.Primitive) "Hand gesture recogination";
    w = (Microsoft.SmallBasic.Library.Primitive) 600d;
    h = (Microsoft.SmallBasic.Library.Primitive) 400d;
    Microsoft.SmallBasic.Library.GraphicsWindow.Width = w;
    Microsoft.SmallBasic.Library.GraphicsWindow.Height = h;
    Microsoft.SmallBasic.Library.GraphicsWindow.FontSize = (Microsoft.SmallBasic.Library.Primitive) 30d;
    Microsoft.SmallBasic.Library.GraphicsWindow.DrawBoundText((Microsoft.SmallBasic.Library.Primitive) 0d, (Microsoft.SmallBasic.Library.Primitive) 0d, w, (Microsoft.SmallBasic.Library.Primitive) "Hand gesture recogination system");
    window_settings = (Microsoft.SmallBasic.Library.Primitive) "";
    button_w = (Microsoft.SmallBasic.Library.Primitive) 200d;
    button_h = (Microsoft.SmallBasic.Library.Primitive) 40d;
    Microsoft.SmallBasic.Library.GraphicsWindow.FontSize = (Microsoft.SmallBasic.Library.Primitive) 24d;
    // The button is centred horizontally at one third of the height: x = 600/2 − 200/2 = 200, y =
    // 400/3 ≈ 133.3.
    button_run = Microsoft.SmallBasic.Library.Controls.AddButton((Microsoft.SmallBasic.Library.Primitive) "Run", w / (Microsoft.SmallBasic.Library.Primitive) 2d - button_w / (Microsoft.SmallBasic.Library.Primitive) 2d, h / (Microsoft.SmallBasic.Library.Primitive) 3d);
    Microsoft.SmallBasic.Library.Controls.SetSize(button_run, button_w, button_h);
    // Same x as Run, at two thirds of the height: y = 400·2/3 ≈ 266.7, leaving a gap below the Run
    // button.
    button_setting = Microsoft.SmallBasic.Library.Controls.AddButton((Microsoft.SmallBasic.Library.Primitive) "Settings", w / (Microsoft.SmallBasic.Library.Primitive) 2d - button_w / (Microsoft.SmallBasic.Library.Primitive) 2d, h * (Microsoft.SmallBasic.Library.Primitive) 2d / (Microsoft.SmallBasic.Library.Primitive) 3d);
    Microsoft.SmallBasic.Library.Controls.SetSize(button_setting, button_w, button_h);
    // One handler serves every button, including the Set and Ok buttons added later by
    // drawsettings, so onbuttonclick must tell them apart by name.
    Microsoft.SmallBasic.Library.Controls.ButtonClicked += new Microsoft.SmallBasic.Library.SmallBasicCallback(onbuttonclick);
    Microsoft.SmallBasic.Library.TextWindow.PauseIfVisible();
    Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.EndProgram();
  }
  
  internal static void onbuttonclick()
  {
    button_pressed = Microsoft.SmallBasic.Library.Controls.LastClickedButton;
    // The first chain handles the main-window buttons; the second chain below handles the
    // settings-window buttons and is evaluated independently.
    if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(button_pressed == button_run))
    {
      // Launches runapp.bat from the program directory, passing the program directory as the
      // second argument of the call.
      LitDev.LDProcess.Start(Microsoft.SmallBasic.Library.Program.Directory + (Microsoft.SmallBasic.Library.Primitive) "/runapp.bat", Microsoft.SmallBasic.Library.Program.Directory);
    }
    else if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(button_pressed == button_setting))
    {
      // Each Settings click calls opensettings again, which creates another window.
      opensettings();
    }
    
    if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(button_pressed == button_record_down))
    {
      // Takes the key last pressed in the graphics window, lower-cased, so the user presses a key
      // first and then clicks Set. The change stays in memory until Ok is clicked; drawsettings
      // redraws to show it.
      down_gesture = Microsoft.SmallBasic.Library.Text.ConvertToLowerCase(Microsoft.SmallBasic.Library.GraphicsWindow.LastKey);
      drawsettings();
    }
    else if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(button_pressed == button_record_left))
    {
      left_gesture = Microsoft.SmallBasic.Library.Text.ConvertToLowerCase(Microsoft.SmallBasic.Library.GraphicsWindow.LastKey);
      drawsettings();
    }
    else if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(button_pressed == button_record_right))
    {
      right_gesture = Microsoft.SmallBasic.Library.Text.ConvertToLowerCase(Microsoft.SmallBasic.Library.GraphicsWindow.LastKey);
      drawsettings();
    }
    else if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(button_pressed == button_record_up))
    {
      up_gesture = Microsoft.SmallBasic.Library.Text.ConvertToLowerCase(Microsoft.SmallBasic.Library.GraphicsWindow.LastKey);
      drawsettings();
    }
    else if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(button_pressed == button_ok_settings))
    {
      // Only this branch persists the four keys; closing the settings window without Ok leaves the
      // file unchanged.
      savesettings();
    }
    
  }
  
  internal static void opensettings()
  {
    // Creates a new window for the editor and keeps the returned value.
    window_settings = LitDev.LDWindows.Create();
    // Turns off exit-on-close so that closing this window does not end the whole program.
    LitDev.LDGraphicsWindow.ExitOnClose = (Microsoft.SmallBasic.Library.Primitive) 0d;
    Microsoft.SmallBasic.Library.GraphicsWindow.Title = (Microsoft.SmallBasic.Library.Primitive) "Settings";
    drawsettings();
  }
  
  internal static void drawsettings()
  {
    // Clearing first lets drawsettings run repeatedly after each Set click without stacking text
    // and buttons on top of the previous drawing.
    Microsoft.SmallBasic.Library.GraphicsWindow.Clear();
    Microsoft.SmallBasic.Library.GraphicsWindow.BrushColor = (Microsoft.SmallBasic.Library.Primitive) "Blue";
    Microsoft.SmallBasic.Library.GraphicsWindow.FontSize = (Microsoft.SmallBasic.Library.Primitive) 24d;
    Microsoft.SmallBasic.Library.GraphicsWindow.DrawBoundText((Microsoft.SmallBasic.Library.Primitive) 0d, (Microsoft.SmallBasic.Library.Primitive) 0d, w, (Microsoft.SmallBasic.Library.Primitive) "Configure hand gestures");
    Microsoft.SmallBasic.Library.GraphicsWindow.FontSize = (Microsoft.SmallBasic.Library.Primitive) 18d;
    lw = (Microsoft.SmallBasic.Library.Primitive) 300d;
    lh = (Microsoft.SmallBasic.Library.Primitive) 30d;
    Microsoft.SmallBasic.Library.GraphicsWindow.DrawBoundText((Microsoft.SmallBasic.Library.Primitive) 0d, (Microsoft.SmallBasic.Library.Primitive) 50d, lw, (Microsoft.SmallBasic.Library.Primitive) "Press key and click set");
    Microsoft.SmallBasic.Library.GraphicsWindow.BrushColor = (Microsoft.SmallBasic.Library.Primitive) "Black";
    // Rows start at x = 600/16 = 37.5. The header sits at y = 400/4 = 100. The direction rows use
    // offsets of 2 to 5 row heights, which gives y = 160, 190, 220 and 250 and leaves one blank
    // row under the header.
    Microsoft.SmallBasic.Library.GraphicsWindow.DrawBoundText(w / (Microsoft.SmallBasic.Library.Primitive) 16d, h / (Microsoft.SmallBasic.Library.Primitive) 4d, lw, (Microsoft.SmallBasic.Library.Primitive) "Gesture:   Action");
    // Shows the current key for each direction; an empty value draws just the label.
    Microsoft.SmallBasic.Library.GraphicsWindow.DrawBoundText(w / (Microsoft.SmallBasic.Library.Primitive) 16d, h / (Microsoft.SmallBasic.Library.Primitive) 4d + (Microsoft.SmallBasic.Library.Primitive) 2d * lh, lw, (Microsoft.SmallBasic.Library.Primitive) "Down:      " + down_gesture);
    Microsoft.SmallBasic.Library.GraphicsWindow.DrawBoundText(w / (Microsoft.SmallBasic.Library.Primitive) 16d, h / (Microsoft.SmallBasic.Library.Primitive) 4d + (Microsoft.SmallBasic.Library.Primitive) 3d * lh, lw, (Microsoft.SmallBasic.Library.Primitive) "Left:         " + left_gesture);
    Microsoft.SmallBasic.Library.GraphicsWindow.DrawBoundText(w / (Microsoft.SmallBasic.Library.Primitive) 16d, h / (Microsoft.SmallBasic.Library.Primitive) 4d + (Microsoft.SmallBasic.Library.Primitive) 4d * lh, lw, (Microsoft.SmallBasic.Library.Primitive) "Right:       " + right_gesture);
    Microsoft.SmallBasic.Library.GraphicsWindow.DrawBoundText(w / (Microsoft.SmallBasic.Library.Primitive) 16d, h / (Microsoft.SmallBasic.Library.Primitive) 4d + (Microsoft.SmallBasic.Library.Primitive) 5d * lh, lw, (Microsoft.SmallBasic.Library.Primitive) "Up:           " + up_gesture);
    Microsoft.SmallBasic.Library.GraphicsWindow.FontSize = (Microsoft.SmallBasic.Library.Primitive) 14d;
    // Each Set button sits just right of the 300-wide label column at x = 37.5 + 300 = 337.5, on
    // the same y as its row. Reassigning the fields here keeps onbuttonclick comparing against the
    // buttons currently shown.
    button_record_down = Microsoft.SmallBasic.Library.Controls.AddButton((Microsoft.SmallBasic.Library.Primitive) "Set", w / (Microsoft.SmallBasic.Library.Primitive) 16d + lw, h / (Microsoft.SmallBasic.Library.Primitive) 4d + (Microsoft.SmallBasic.Library.Primitive) 2d * lh);
    button_record_left = Microsoft.SmallBasic.Library.Controls.AddButton((Microsoft.SmallBasic.Library.Primitive) "Set", w / (Microsoft.SmallBasic.Library.Primitive) 16d + lw, h / (Microsoft.SmallBasic.Library.Primitive) 4d + (Microsoft.SmallBasic.Library.Primitive) 3d * lh);
    button_record_right = Microsoft.SmallBasic.Library.Controls.AddButton((Microsoft.SmallBasic.Library.Primitive) "Set", w / (Microsoft.SmallBasic.Library.Primitive) 16d + lw, h / (Microsoft.SmallBasic.Library.Primitive) 4d + (Microsoft.SmallBasic.Library.Primitive) 4d * lh);
    button_record_up = Microsoft.SmallBasic.Library.Controls.AddButton((Microsoft.SmallBasic.Library.Primitive) "Set", w / (Microsoft.SmallBasic.Library.Primitive) 16d + lw, h / (Microsoft.SmallBasic.Library.Primitive) 4d + (Microsoft.SmallBasic.Library.Primitive) 5d * lh);
    // The Ok button sits 20 pixels left of the Set column at x = 317.5, three quarters down at y =
    // 300.
    button_ok_settings = Microsoft.SmallBasic.Library.Controls.AddButton((Microsoft.SmallBasic.Library.Primitive) "   Ok   ", w / (Microsoft.SmallBasic.Library.Primitive) 16d + lw - (Microsoft.SmallBasic.Library.Primitive) 20d, h * (Microsoft.SmallBasic.Library.Primitive) 3d / (Microsoft.SmallBasic.Library.Primitive) 4d);
  }
  
  internal static void loadsettings()
  {
    down_gesture = Microsoft.SmallBasic.Library.File.ReadLine(settings_file, (Microsoft.SmallBasic.Library.Primitive) 1d);
    left_gesture = Microsoft.SmallBasic.Library.File.ReadLine(settings_file, (Microsoft.SmallBasic.Library.Primitive) 2d);
    right_gesture = Microsoft.SmallBasic.Library.File.ReadLine(settings_file, (Microsoft.SmallBasic.Library.Primitive) 3d);
    up_gesture = Microsoft.SmallBasic.Library.File.ReadLine(settings_file, (Microsoft.SmallBasic.Library.Primitive) 4d);
  }
  
  internal static void savesettings()
  {
    // Writes each key to its fixed line number, in the same down, left, right, up order that
    // loadsettings reads.
    Microsoft.SmallBasic.Library.File.WriteLine(settings_file, (Microsoft.SmallBasic.Library.Primitive) 1d, down_gesture);
    Microsoft.SmallBasic.Library.File.WriteLine(settings_file, (Microsoft.SmallBasic.Library.Primitive) 2d, left_gesture);
    Microsoft.SmallBasic.Library.File.WriteLine(settings_file, (Microsoft.SmallBasic.Library.Primitive) 3d, right_gesture);
    Microsoft.SmallBasic.Library.File.WriteLine(settings_file, (Microsoft.SmallBasic.Library.Primitive) 4d, up_gesture);
  }
}
