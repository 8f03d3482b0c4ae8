/// <summary>
/// Save-file record serialized to JSON by SaveSystem; players holds 1 for each unlocked player id.
/// </summary>
[System.Serializable]
public class StoreData 
{
    public int gems;
    public int candyBongs;
    public int dash;
    public int selectedPlayer;
    public int[] players = new int[9];
}
