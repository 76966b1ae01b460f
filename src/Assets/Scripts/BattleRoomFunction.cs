/*
 * Runs one turn-based battle room. Start caches the result-panel texts. BattleRoomInitialize
 * resets the round counter and console, builds the player's managers, creates a new monster and
 * applies the opening buffs and statuses. After that, RoundEnd runs the monster's turn and then
 * calls RoundStart, which refreshes both sides and gives the turn back to the player.
 * BattleResultWin computes and shows the rewards, and BattleResultLose shows the lose text. The
 * state is shared through static singletons, the static monsterHolder and PlayerInfoHolder.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BattleRoomFunction : MonoBehaviour
{
    /// <summary>
    /// These static fields take their singleton instances once, when the class is first used, and
    /// every instance of this component shares them.
    /// </summary>
    public static RoundCounter roundCounter = RoundCounter.GetInstance();
    public static Console console = Console.GetInstance();
    public static LightGraceProvider lightGraceProvider = LightGraceProvider.GetInstance();

    public GameObject resultPanelWin, resultPanelLose, skills, roundEndButton, playerCharacter, monster;
    /// <summary>
    /// Static and replaced for each battle by MonsterHolder.GetNewInstance, which takes it by ref.
    /// </summary>
    public static MonsterHolder monsterHolder;

    private TextMeshProUGUI expAddValue, fragmentAddValue, lightAddValue, loseText;

    void Start()
    {
        // The texts are found by hierarchy path, so renaming or moving any of these child objects
        // makes Find return null and Start throw.
        expAddValue = resultPanelWin.transform.Find("Image/ResultText/Exp/AddValue").gameObject.GetComponent<TextMeshProUGUI>();
        fragmentAddValue = resultPanelWin.transform.Find("Image/ResultText/LightFragment/AddValue").gameObject.GetComponent<TextMeshProUGUI>();
        lightAddValue = resultPanelWin.transform.Find("Image/ResultText/LightValue/AddValue").gameObject.GetComponent<TextMeshProUGUI>();
        loseText = resultPanelLose.transform.Find("Image/ResultText").gameObject.GetComponent<TextMeshProUGUI>();
    }

    void BattleRoomInitialize(TinyLightEnum.RoomType roomType)
    {
        roundCounter.Reset();
        console.ConsoleInit();
        PlayerInfoHolder.gamingPlayer.CreateNewManagers();
        PlayerInfoHolder.gamingPlayer.SetCurrHp(PlayerInfoHolder.gamingPlayer.CurrHp);
        gameObject.transform.Find("Panel/PlayerNameText").gameObject.GetComponent<TextMeshProUGUI>().text = PlayerInfoHolder.playerInfo.PlayerName;
        // The sprite path is built from the Style enum's name, so each style needs a matching
        // sprite under Resources/Characters. If none exists, Resources.Load returns null and the
        // image gets no sprite.
        playerCharacter.GetComponent<Image>().sprite = Resources.Load("Characters/" + PlayerInfoHolder.playerInfo.Style.ToString(), typeof(Sprite)) as Sprite;
        
        // Must run before every following use of monsterHolder, because this call is what assigns
        // it for the new battle.
        MonsterHolder.GetNewInstance(ref monsterHolder, roomType);

        gameObject.transform.Find("Panel/MonsterNameText").gameObject.GetComponent<TextMeshProUGUI>().text = monsterHolder.CurrentMonster.GetMonsterName();
        monster.GetComponent<Image>().sprite = Resources.Load("Monsters/" + monsterHolder.CurrentMonster.GetType().ToString(), typeof(Sprite)) as Sprite;
        // The starting shadow value is the maximum times InitShadowValue, for example 100 × 0.5 =
        // 50.
        monsterHolder.SetCurrShadowValue(monsterHolder.CurrentMonster.MaxShadowValue * monsterHolder.CurrentMonster.InitShadowValue);
        monsterHolder.StatusMng.AddStatus(new Status(TinyLightEnum.StatusType.AtkWillPlus)); //怪物的“攻击意志增加”
        monsterHolder.StatusMng.AddStatus(new Status(TinyLightEnum.StatusType.ShadowBackCount)); //怪物的“暗影回归回合计数”

        //战斗开始时生效的光之恩泽的处理
        if (PlayerInfoHolder.gamingPlayer.LightGraceMng.IsLightGraceExist(TinyLightEnum.LightGraceType.BattleStartHeal))
        {
            // The heal is rounded up, for example a max HP of 80 × 0.25 = 20. Any part above max
            // HP is computed before Heal changes CurrHp: with 70 HP, 70 + 20 − 80 = 10 goes to a
            // shield, passed with 99 as its second argument.
            int healValue = Mathf.CeilToInt(PlayerInfoHolder.gamingPlayer.GetMaxHp() * PlayerInfoHolder.gamingPlayer.LightGraceMng.TryGetCoe1(TinyLightEnum.LightGraceType.BattleStartHeal));
            if (PlayerInfoHolder.gamingPlayer.CurrHp + healValue > PlayerInfoHolder.gamingPlayer.GetMaxHp())
            {
                PlayerInfoHolder.gamingPlayer.ShieldMng.AddShield(PlayerInfoHolder.gamingPlayer.CurrHp + healValue - PlayerInfoHolder.gamingPlayer.GetMaxHp(), 99);
            }
            PlayerInfoHolder.gamingPlayer.Heal(healValue);
        }

        //处理特殊房间相关的战斗内buff/debuff
        if (PlayerInfoHolder.gamingPlayer.CurrRoom.Type == TinyLightEnum.RoomType.Special && SpecialRoomFunction.currentPlan.CurrItem == TinyLightEnum.ItemInFog.Weapon)
        {
            // These buffs are added only in a Special room whose current item is Weapon. Any other
            // SelectedBattleType adds nothing.
            switch (SpecialRoomFunction.currentPlan.SelectedBattleType)
            {
                case TinyLightEnum.SpecialBattleType.LVChargeUP:
                    PlayerInfoHolder.gamingPlayer.BuffMng.AddBuff(TinyLightEnum.NewBuffType.LightValueRestore, 1, 999);
                    break;
                case TinyLightEnum.SpecialBattleType.CRandCDUP:
                    PlayerInfoHolder.gamingPlayer.BuffMng.AddBuff(TinyLightEnum.NewBuffType.CRate, 0.5f, 999);
                    PlayerInfoHolder.gamingPlayer.BuffMng.AddBuff(TinyLightEnum.NewBuffType.CDmg, 1, 999);
                    break;
                case TinyLightEnum.SpecialBattleType.ShadowCutUP:
                    PlayerInfoHolder.gamingPlayer.BuffMng.AddBuff(TinyLightEnum.NewBuffType.ShadowCut, 1, 999);
                    break;
            }
        }

        // 后续初始化
        skills.SendMessage("LoadSkillStones");
        // SendMessage calls LoadSkillStones at once, so the stones are loaded before their
        // cooldowns are initialized here.
        PlayerInfoHolder.skillStoneManager.InitSkillStoneCD();
        // Buffs and statuses are updated only after every buff and status above has been added, so
        // the opening ones take effect from the first round.
        PlayerInfoHolder.gamingPlayer.BuffMng.UpdateBuffAndDebuff();
        PlayerInfoHolder.gamingPlayer.StatusMng.UpdateStatus();
        monsterHolder.BuffMng.UpdateBuffAndDebuff();
        monsterHolder.StatusMng.UpdateStatus();

        //第一回合初始化
        PlayerInfoHolder.gamingPlayer.IsInPlayerRound = true;
        // The end-round button is enabled only while it is the player's turn. RoundEnd disables it
        // and RoundStart enables it again.
        roundEndButton.GetComponent<Button>().interactable = true;
    }

    public void RoundEnd()
    {
        PlayerInfoHolder.gamingPlayer.IsInPlayerRound = false;
        roundEndButton.GetComponent<Button>().interactable = false;
        // The monster's turn runs to completion inside this call, and the next round starts right
        // after it with no wait.
        monsterHolder.DoMonsterBehaviour();
        RoundStart();
    }

    void RoundStart()
    {
        // The round counter is advanced before the shadow-back check and the shadow restore, then
        // buffs, shields and statuses are refreshed, the player's side before the monster's each
        // time.
        roundCounter.NextRound();
        monsterHolder.ShadowBackJudge();
        monsterHolder.RestoreShadowValue();
        PlayerInfoHolder.gamingPlayer.BuffMng.RoundRefresh();
        monsterHolder.BuffMng.RoundRefresh();
        PlayerInfoHolder.gamingPlayer.ShieldMng.RoundRefresh();
        monsterHolder.ShieldMng.RoundRefresh();
        PlayerInfoHolder.gamingPlayer.StatusMng.RoundRefresh();
        monsterHolder.StatusMng.RoundRefresh();

        // 处理流血
        PlayerInfoHolder.gamingPlayer.SetCurrHp(PlayerInfoHolder.gamingPlayer.CurrHp);
        monsterHolder.SetCurrHp(monsterHolder.CurrHp);

        // 技能栏更新
        PlayerInfoHolder.skillStoneManager.RefreshSkillStoneCD();
        PlayerInfoHolder.gamingPlayer.RestoreLightValue();
        PlayerInfoHolder.gamingPlayer.IsInPlayerRound = true;
        roundEndButton.GetComponent<Button>().interactable = true;
    }

    void BattleResultWin()
    {
        // The room is marked completed before the rewards are computed.
        PlayerInfoHolder.gamingPlayer.CurrRoom.SetHasCompleted(true);
        // 战斗获胜奖励
        int lv = PlayerInfoHolder.gamingPlayer.InGameLevel;
        int exp=0, fragment=0;
        switch (PlayerInfoHolder.gamingPlayer.CurrRoom.Type)
        {
            case TinyLightEnum.RoomType.NormalBattle:
                // For a normal battle at level 3, exp = 10 + 6 = 16 and fragment = 30 + 15 = 45.
                exp = 10 + 2 * lv;
                fragment = 30 + 5 * lv;
                expAddValue.text = string.Format("+{0}", exp);
                fragmentAddValue.text = string.Format("+{0}", fragment);
                break;
            case TinyLightEnum.RoomType.AdvancedBattle:
                exp = 20 + 2 * lv;
                fragment = 60 + 5 * lv;
                expAddValue.text = string.Format("+{0}", exp);
                fragmentAddValue.text = string.Format("+{0}", fragment);
                break;
            case TinyLightEnum.RoomType.Special:
                if (SpecialRoomFunction.currentPlan.SelectedRoomType == TinyLightEnum.RoomType.NormalBattle)
                {
                    // The same level-3 normal rewards raised by 10% and rounded up: ceil(17.6) =
                    // 18 exp and ceil(49.5) = 50 fragments. If SelectedRoomType is neither battle
                    // type, both rewards stay 0 and the texts are left unchanged.
                    exp = Mathf.CeilToInt(1.1f * (10 + 2 * lv));
                    fragment = Mathf.CeilToInt(1.1f * (30 + 5 * lv));
                    expAddValue.text = string.Format("+{0} (+10%!)", exp);
                    fragmentAddValue.text = string.Format("+{0} (+10%!)", fragment);
                }
                else if (SpecialRoomFunction.currentPlan.SelectedRoomType == TinyLightEnum.RoomType.AdvancedBattle)
                {
                    exp = Mathf.CeilToInt(1.2f * (20 + 2 * lv));
                    fragment = Mathf.CeilToInt(1.2f * (60 + 5 * lv));
                    expAddValue.text = string.Format("+{0} (+20%!)", exp);
                    fragmentAddValue.text = string.Format("+{0} (+20%!)", fragment);
                }
                break;
            case TinyLightEnum.RoomType.Boss:
                // A map level that is not listed leaves both rewards at 0, and "+0" is shown.
                switch (PlayerInfoHolder.gamingPlayer.CurrMapLevel)
                {
                    case TinyLightEnum.MapLevel.Level1:
                        exp = 50;
                        fragment = 140;
                        break;
                    case TinyLightEnum.MapLevel.Level2:
                        exp = 123;
                        fragment = 265;
                        break;
                    case TinyLightEnum.MapLevel.Level3:
                        exp = 205;
                        fragment = 360;
                        break;
                }
                expAddValue.text = string.Format("+{0}", exp);
                fragmentAddValue.text = string.Format("+{0}", fragment);
                break;
        }
        PlayerInfoHolder.gamingPlayer.AddExp(exp);
        PlayerInfoHolder.gamingPlayer.AddInGameGold(fragment);

        float light;
        // The light returned by the skill stones comes back through the out parameter and is shown
        // with one decimal place.
        PlayerInfoHolder.skillStoneManager.ReturnLightValue(out light);
        lightAddValue.text = string.Format("+{0}", light.ToString("F1"));

        resultPanelWin.SetActive(true);
    }

    void BattleResultLose()
    {
        // The localized lose text is used as a format string, with two line breaks inserted at
        // {0}.
        loseText.text = string.Format(PlayerInfoHolder.localization.GetContentString(TinyLightEnum.ContentLocalKey.LoseText), "\n\n");
        resultPanelLose.SetActive(true);
    }
}
