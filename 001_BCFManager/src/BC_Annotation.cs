/*
 * Wraps a native annotation object behind a handle and exposes its geometry points, line style,
 * colour, text and extended data through SdkLumpPINVOKE calls. The constructor passes an upcast
 * pointer to the BC_ControllableData base and keeps the raw pointer in its own HandleRef. Getters
 * pass that handle straight through. Setters then check SWIGPendingException and rethrow any error
 * the native side queued. Dispose frees native memory only when this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

[global::System.CodeDom.Compiler.GeneratedCode("SWIG", "3.0.2")]
public class BC_Annotation : BC_ControllableData {
  /// <summary>
  /// Raw native pointer for this annotation, separate from the upcast pointer held by the base; it
  /// is reset to zero once disposed.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// cMemoryOwn decides whether Dispose deletes the native object; the base gets the upcast pointer
  /// with the same ownership flag.
  /// </summary>
  internal BC_Annotation(IntPtr cPtr, bool cMemoryOwn) : base(SdkLumpPINVOKE.BC_Annotation_SWIGSmartPtrUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(BC_Annotation obj) {
    // A null wrapper maps to a zero handle, so native calls receive a null pointer instead of
    // raising a NullReferenceException here.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~BC_Annotation() {
    // The finalizer reuses Dispose, so an undisposed owning wrapper still frees its native object
    // during garbage collection.
    Dispose();
  }

  public override void Dispose() {
    lock (this) {
      // The zero-handle check makes repeated Dispose calls skip the delete, so the native object
      // is deleted at most once.
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // The flag is cleared before the delete, so a later call on this object never deletes
          // again.
          swigCMemOwn = false;
          SdkLumpPINVOKE.delete_BC_Annotation(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      // Base cleanup runs after this class's pointer is released, even when the handle was already
      // zero.
      base.Dispose();
    }
  }

  /// <summary>
  /// Creates a fresh native annotation that this wrapper owns and deletes on Dispose.
  /// </summary>
  public BC_Annotation() : this(SdkLumpPINVOKE.new_BC_Annotation(), true) {
  }

  public BC_3DPoint GetNormal() {
    global::System.IntPtr cPtr = SdkLumpPINVOKE.BC_Annotation_GetNormal(swigCPtr);
    // The point wrapper is created without ownership, so disposing it never frees native memory; a
    // zero pointer yields null.
    BC_3DPoint ret = (cPtr == global::System.IntPtr.Zero) ? null : new BC_3DPoint(cPtr, false);
    return ret;
  }

  public BC_3DPoint GetOrigin() {
    global::System.IntPtr cPtr = SdkLumpPINVOKE.BC_Annotation_GetOrigin(swigCPtr);
    BC_3DPoint ret = (cPtr == global::System.IntPtr.Zero) ? null : new BC_3DPoint(cPtr, false);
    return ret;
  }

  public BC_3DPoint GetWidthPoint() {
    global::System.IntPtr cPtr = SdkLumpPINVOKE.BC_Annotation_GetWidthPoint(swigCPtr);
    BC_3DPoint ret = (cPtr == global::System.IntPtr.Zero) ? null : new BC_3DPoint(cPtr, false);
    return ret;
  }

  public BC_3DPoint GetHeightPoint() {
    global::System.IntPtr cPtr = SdkLumpPINVOKE.BC_Annotation_GetHeightPoint(swigCPtr);
    BC_3DPoint ret = (cPtr == global::System.IntPtr.Zero) ? null : new BC_3DPoint(cPtr, false);
    return ret;
  }

  public uint GetAnnotationType() {
    uint ret = SdkLumpPINVOKE.BC_Annotation_GetAnnotationType(swigCPtr);
    return ret;
  }

  public double GetLineWidth() {
    double ret = SdkLumpPINVOKE.BC_Annotation_GetLineWidth(swigCPtr);
    return ret;
  }

  public string GetColor() {
    string ret = SdkLumpPINVOKE.BC_Annotation_GetColor(swigCPtr);
    return ret;
  }

  public uint GetLineType() {
    uint ret = SdkLumpPINVOKE.BC_Annotation_GetLineType(swigCPtr);
    return ret;
  }

  public uint GetLineStartPointSymbol() {
    uint ret = SdkLumpPINVOKE.BC_Annotation_GetLineStartPointSymbol(swigCPtr);
    return ret;
  }

  public uint GetLineEndPointSymbol() {
    uint ret = SdkLumpPINVOKE.BC_Annotation_GetLineEndPointSymbol(swigCPtr);
    return ret;
  }

  public string GetText() {
    string ret = SdkLumpPINVOKE.BC_Annotation_GetText(swigCPtr);
    return ret;
  }

  public double GetCharacterWidth() {
    double ret = SdkLumpPINVOKE.BC_Annotation_GetCharacterWidth(swigCPtr);
    return ret;
  }

  public void SetLineParameters(uint lineType, uint lineStartPointSymbol, uint lineEndPointSymbol) {
    SdkLumpPINVOKE.BC_Annotation_SetLineParameters(swigCPtr, lineType, lineStartPointSymbol, lineEndPointSymbol);
    // Native errors are only queued during the call, so this check is what surfaces them as
    // managed exceptions.
    if (SdkLumpPINVOKE.SWIGPendingException.Pending) throw SdkLumpPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetTextParameters(string text, double charWidth) {
    SdkLumpPINVOKE.BC_Annotation_SetTextParameters(swigCPtr, text, charWidth);
    if (SdkLumpPINVOKE.SWIGPendingException.Pending) throw SdkLumpPINVOKE.SWIGPendingException.Retrieve();
  }

  public string GetExtendedData() {
    string ret = SdkLumpPINVOKE.BC_Annotation_GetExtendedData(swigCPtr);
    return ret;
  }

  public void SetExtendedData(string data) {
    SdkLumpPINVOKE.BC_Annotation_SetExtendedData(swigCPtr, data);
    if (SdkLumpPINVOKE.SWIGPendingException.Pending) throw SdkLumpPINVOKE.SWIGPendingException.Retrieve();
  }
}
