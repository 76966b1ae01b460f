/*
 * Rolls and holds what one special room offers: the fog item and, for a weapon, also a battle type
 * and a battle room type, plus the box's try counter. Three parallel lists indexed by TryNum give
 * the box price, the main chance and the second chance. Their getters return -1 once TryNum runs
 * past the five entries. Plans are created only through GetNewInstance, since the constructor is
 * private.
 */
using System.Collections.Generic;

public class SpecialRoomPlan
{
    private TinyLightEnum.ItemInFog currItem;
    private TinyLightEnum.SpecialBattleType selectedBattleType;
    private TinyLightEnum.RoomType selectedRoomType;
    private int tryNum;

    private List<int> costList;
    private List<float> probList1;
    private List<float> probList2;

    private bool hasExtraLightGrace;

    public TinyLightEnum.ItemInFog CurrItem
    {
        get => currItem;
    }
    public TinyLightEnum.SpecialBattleType SelectedBattleType
    {
        get => selectedBattleType;
    }
    public TinyLightEnum.RoomType SelectedRoomType
    {
        get => selectedRoomType;
    }
    public int TryNum
    {
        get => tryNum;
        set => tryNum = value;
    }
    public bool HasExtraLightGrace
    {
        get => hasExtraLightGrace;
        set => hasExtraLightGrace = value;
    }

    private SpecialRoomPlan()
    {
        this.tryNum = 0;
        // Entry i belongs to try number i + 1; for example, TryNum 2 gives cost 35, main chance
        // 0.6 and second chance 0.
        this.costList = new List<int> { 25, 30, 35, 40, 45 };
        this.probList1 = new List<float> { 0.2f, 0.4f, 0.6f, 0.8f, 1f };
        this.probList2 = new List<float> { 0, 0, 0, 0.08f, 0.15f };
        this.hasExtraLightGrace = false;

        int value = UnityEngine.Random.Range(1, 4);
        switch (value)
        {
            case 1:
                this.currItem = TinyLightEnum.ItemInFog.Box;
                break;
            case 2:
                this.currItem = TinyLightEnum.ItemInFog.MiniSpring;
                break;
            case 3:
                this.currItem = TinyLightEnum.ItemInFog.Weapon;
                // Each of the three battle types is equally likely.
                int value2 = UnityEngine.Random.Range(1, 4);
                switch (value2)
                {
                    case 1:
                        this.selectedBattleType = TinyLightEnum.SpecialBattleType.LVChargeUP;
                        break;
                    case 2:
                        this.selectedBattleType = TinyLightEnum.SpecialBattleType.CRandCDUP;
                        break;
                    case 3:
                        this.selectedBattleType = TinyLightEnum.SpecialBattleType.ShadowCutUP;
                        break;
                }
                // dic is taken from the room map of the player's current level.
                Dictionary<Room, UnityEngine.GameObject> dic = null;
                List<TinyLightEnum.RoomType> typeList = new List<TinyLightEnum.RoomType>();
                switch (PlayerInfoHolder.gamingPlayer.CurrMapLevel)
                {
                    case TinyLightEnum.MapLevel.Level1:
                        dic = MapController.GetMapLevel1Dic();
                        break;
                    case TinyLightEnum.MapLevel.Level2:
                        dic = MapController.GetMapLevel2Dic();
                        break;
                    case TinyLightEnum.MapLevel.Level3:
                        dic = MapController.GetMapLevel3Dic();
                        break;
                }
                // Every normal or advanced battle room adds its type once, so the pick is weighted
                // by room count. With 4 normal rooms and 2 advanced rooms, advanced is chosen with
                // chance 2/6.
                foreach (KeyValuePair<Room, UnityEngine.GameObject> kv in dic)
                {
                    if (kv.Key.Type == TinyLightEnum.RoomType.NormalBattle ||
                        kv.Key.Type == TinyLightEnum.RoomType.AdvancedBattle)
                    {
                        typeList.Add(kv.Key.Type);
                    }
                }
                this.selectedRoomType = typeList[UnityEngine.Random.Range(0, typeList.Count)];
                break;
            case 4:
                this.currItem = TinyLightEnum.ItemInFog.Scene;
                break;
        }
    }

    /// <summary>
    /// Returns -1 once TryNum reaches 5, past the last rung; the two chance getters follow the same
    /// rule.
    /// </summary>
    public int GetCurrentCost()
    {
        if(this.tryNum >= this.costList.Count)
        {
            return -1;
        }
        return this.costList[this.tryNum];
    }
    public float GetCurrentProb1()
    {
        if (this.tryNum >= this.probList1.Count)
        {
            return -1;
        }
        return this.probList1[this.tryNum];
    }
    public float GetCurrentProb2()
    {
        if (this.tryNum >= this.probList2.Count)
        {
            return -1;
        }
        return this.probList2[this.tryNum];
    }

    /// <summary>
    /// Each call rolls fresh random choices.
    /// </summary>
    public static SpecialRoomPlan GetNewInstance()
    {
        return new SpecialRoomPlan();
    }
}
