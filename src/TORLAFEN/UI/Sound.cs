/*
 * Plays WAV files through the Windows multimedia API. The static constructor loads WinMM.dll, and
 * playback is skipped if that fails. Play hands work to the thread pool, where PlayInternal
 * resolves the name, first as given and then in a "sounds" folder next to the executable, and
 * starts asynchronous, optionally looping playback. StopPlay halts the current sound.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace TORLAFEN.UI
{
  public class Sound
  {
    public const string soundDefault = "<default>";
    public const string soundNone = "<none>";

    const int SND_ASYNC = 0x0001;
    const int SND_LOOP = 0x0008;
    const int SND_NOWAIT = 0x00002000;
    const int SND_FILENAME = 0x00020000;
    const int SND_NOSTOP = 0x00000010;

    [DllImport("user32.dll", SetLastError = true)]
    protected static extern bool MessageBeep(int type);

    [DllImport("WinMM.dll")]
    protected static extern bool PlaySound(
        byte[] wfname,
        int hMod,
        int fuSound);

    [DllImport("kernel32", SetLastError = true)]
    private static extern IntPtr LoadLibrary(string lpFileName);

    [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern bool FreeLibrary(
      [In] IntPtr hModule
      );

    private static IntPtr _handle;

    #region Constructor / destructor

    static Sound()
    {
      // A zero handle marks the library as unavailable; PlayInternal checks this before each call.
      _handle = LoadLibrary("WinMM.dll");
    }

    ~Sound()
    {
      if (_handle != IntPtr.Zero)
      {
        FreeLibrary(_handle);
      }
    }
    #endregion

    #region IsValid()
    /// <returns>true = ok, false = not found</returns>
    public static bool IsValidWav(string soundfile)
    {
      // Only checks that the file exists, either as given or in the sounds folder; the file's
      // contents are not inspected.
      if (!File.Exists(soundfile) && !File.Exists(Path.GetDirectoryName(Application.ExecutablePath) + "\\sounds\\" + soundfile))
      {
        return false;
      }
      return true;
    }
    #endregion
    #region Play(soundfile)
    public static void Play(string soundfile, bool isLoop)
    {
      // Queued so the caller never blocks on file checks or the native call.
      ThreadPool.QueueUserWorkItem(
        new WaitCallback(delegate(object xy)
        {
          PlayInternal(soundfile, isLoop);
        }
        ));
    }
    private static void PlayInternal(string soundfile, bool isLoop)
    {
      if (soundfile == soundNone)
      {
        return;
      }
      if (_handle == IntPtr.Zero)
      {
        return;
      }
      // Null or blank names fall back to the "<default>" constant.
      if (soundfile == null || soundfile.Trim() == "")
      {
        soundfile = soundDefault;
      }
      // A name that exists as given is used unchanged; otherwise the sounds-folder path replaces
      // it only if that file exists.
      if (!File.Exists(soundfile))
      {
        string s = Path.GetDirectoryName(Application.ExecutablePath) + "\\sounds\\" + soundfile;
        if (File.Exists(s))
        {
          soundfile = s;
        }
      }
      // Asynchronous and no-wait flags make the call return at once, and the filename flag makes
      // the bytes be read as a path.
      int f = SND_ASYNC | SND_NOWAIT | SND_FILENAME;
      if (isLoop)
      {
        f |= SND_LOOP;
      }
      // The extern takes a byte array, so the path is encoded as ASCII with an explicit
      // terminating null character.
      PlaySound(Encoding.ASCII.GetBytes(soundfile + "\0"), 0, f);
    }
    #endregion
    #region StopPlay()
    public static void StopPlay()
    {
      // A null sound name with no flags stops any sound currently playing.
      PlaySound(null, 0, 0);
    }
    #endregion

    #region Method overloading
    public static void Play(string soundfile)
    {
      Play(soundfile, false);
    }
    #endregion
  }
}
