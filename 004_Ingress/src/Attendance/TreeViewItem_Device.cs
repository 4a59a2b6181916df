/*
 * Holds the data for one device entry: an integer id, an IP address string, a display name and two
 * image path strings. Each public property reads and writes only its own private field, with no
 * checks or conversion, so null, empty or malformed values are stored and returned exactly as
 * given.
 */
namespace Ingress.Attendance
{
  public class TreeViewItem_Device
  {
    public int IdDevice
    {
      // NoInlining stops the JIT from inlining this accessor, so each property read or write stays
      // a real method call; every accessor and the constructor here carry the same attribute.
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get
      {
        return this.idDevice;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      set
      {
        this.idDevice = value;
      }
    }

    public string IPaddress
    {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get
      {
        return this.ipAddress;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      set
      {
        this.ipAddress = value;
      }
    }

    public string DeviceName
    {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get
      {
        return this.deviceName;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      set
      {
        this.deviceName = value;
      }
    }

    public string ImagePath
    {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get
      {
        return this.imagePath;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      set
      {
        this.imagePath = value;
      }
    }

    /// <summary>
    /// ImagePath2 has its own field; nothing here ties it to ImagePath or requires either to be
    /// set.
    /// </summary>
    public string ImagePath2
    {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get
      {
        return this.imagePath2;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      set
      {
        this.imagePath2 = value;
      }
    }

    /// <summary>
    /// Sets nothing, so a new instance has IdDevice 0 and all four strings null until their setters
    /// run.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public TreeViewItem_Device()
    {
    }

    /// <summary>
    /// DebuggerBrowsable Never hides each backing field from debugger variable views, so only the
    /// properties appear there.
    /// </summary>
    [field: System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int idDevice;

    [field: System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string ipAddress;

    [field: System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string deviceName;

    [field: System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string imagePath;

    [field: System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string imagePath2;
  }
}
