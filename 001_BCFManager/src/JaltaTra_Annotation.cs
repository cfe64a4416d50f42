/// <summary>
/// Holds two static lookups that translate specific integers to negative integers.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("SWIG", "3.0.2")]
public class JaltaTra_Annotation {
	public JaltaTra_Annotation() {
  }

  /// <summary>
  /// Eight codes are listed, so 82 gives -109; any other input, negatives included, gives -1.
  /// </summary>
  internal static int MapCode(int code) {
    switch (code) {
    case 79:
      return -23;
    case 81:
      return -19;
    case 82:
      return -109;
    case 84:
      return -29;
    case 85:
      return -28;
    case 87:
      return -30;
    case 88:
      return -32;
    case 94:
      return -24;
    default:
      return -1;
    }
  }

  /// <summary>
  /// Indices use the same scheme: 96 gives -53, while an unlisted value such as 101 gives -1.
  /// </summary>
  internal static int MapIndex(int index) {
    switch (index) {
    case 96:
      return -53;
    case 97:
      return -58;
    case 98:
      return -55;
    case 99:
      return -50;
    case 100:
      return -52;
    case 106:
      return -62;
    case 107:
      return -54;
    case 108:
      return -56;
    default:
      return -1;
    }
  }
}
