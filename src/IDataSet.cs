/// <summary>
/// A data set that DataContainer loads: after its root file is read, OnLoad reads the rest of the
/// set from the same folder.
/// </summary>
public interface IDataSet
{
	void OnLoad(string path, string postfix);
}
