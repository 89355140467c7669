namespace Elvizo.ESDCommonUI
{
    /// <summary>Writes the script that reads a field of the current row.</summary>
    public interface IScriptGenerator
    {
        string GenerateScript(string fldName);
    }
}
