/// <summary>
/// Pairs a numeric id with an identifier; the string constructor throws if int.Parse rejects the
/// id.
/// </summary>
public struct InAppItem
{
    public int id;
    public string identifier;

    public InAppItem(int id, string identifier)
    {
        this.id = id;
        this.identifier = identifier;
    }

    public InAppItem(string id, string identifier)
    {
        this.id = int.Parse(id);
        this.identifier = identifier;
    }
}
