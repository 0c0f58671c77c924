/// <summary>
/// Enters the Small Basic program on an STA thread, which Windows Forms needs.
/// </summary>
internal sealed class _Start
{
  [System.STAThread]
  internal static void Main()
  {
    _SmallBasicProgram._Main();
  }
}
