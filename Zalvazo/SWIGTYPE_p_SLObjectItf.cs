/*
 * Keeps a native object pointer in a HandleRef so that managed code can pass it back to native
 * calls.
 */
using System.Runtime.InteropServices;

public class SWIGTYPE_p_SLObjectItf {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_SLObjectItf(global::System.IntPtr cPtr, bool futureUse) {
    // Passing this as the HandleRef wrapper keeps this object from being collected while a native
    // call uses the pointer.
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_SLObjectItf() {
    swigCPtr = new HandleRef(null, global::System.IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_SLObjectItf obj) {
    return (obj == null) ? new HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }
}
