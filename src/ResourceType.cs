/// <summary>
/// A resource's id and display name, both set by the constructor.
/// </summary>
public class ResourceType {

	public int id;
	public string name;

	public ResourceType(int tid, string tname)
	{
		id = tid;
		name = tname;
	}
}
