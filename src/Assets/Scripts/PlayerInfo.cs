/// <summary>
/// Holds the player's name, style, gold and lamp flag in a single eagerly created instance. The
/// private constructor sets the defaults (Default Player, Knight, zero gold, lamp not taken), and
/// GetInstance returns that same object on every call.
/// </summary>
public class PlayerInfo
{
    // Attribute Part

    // required
    private string playerName;
    private TinyLightEnum.PlayerStyle style;

    // instantiated at creation
    private int gold;
    private bool hasTakenLamp;

    // Set and Get Part

    public string PlayerName { get => playerName; set => playerName = value; }
    public TinyLightEnum.PlayerStyle Style { get => style; set => style = value; }
    public int Gold { get => gold; set => gold = value; }
    public bool HasTakenLamp { get => hasTakenLamp; set => hasTakenLamp = value; }

    // Method Part

    private PlayerInfo()
    {
        playerName = "Default Player";
        style = TinyLightEnum.PlayerStyle.Knight;
        gold = 0;
        hasTakenLamp = false;
    }

    private static readonly PlayerInfo playerInfo = new PlayerInfo();

    public static PlayerInfo GetInstance()
    {
        return playerInfo;
    }
}
