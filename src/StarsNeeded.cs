/// <summary>
/// Groups an integer price with a title and an author string.
/// </summary>
public struct StarsNeeded {
    public int price;
    public string title;
    public string author;
}
