/// <summary>
/// Empty class with only a parameterless constructor and no state or behaviour.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("SWIG", "3.0.2")]
public class JaltaTra_Dimension {
  public JaltaTra_Dimension() {
  }
}
