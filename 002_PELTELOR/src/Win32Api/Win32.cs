/*
 * Imports the kernel32 Beep function, which takes a frequency in hertz and a duration in
 * milliseconds.
 */
namespace Win32Api {
  using System.Runtime.InteropServices;

  public class Win32 {
    [DllImport("Kernel32.dll")]
    public extern static int Beep(int freq, int duration);
  }
}
