/*
 * Spawns the floating numbers of the battle screen. Each Draw method loads a prefab from
 * Resources, instantiates it under a container object and fills its child "Number" text. It then
 * colours the text, positions it and calls the matching Play method on the prefab's
 * NumberAnimation. Damage uses the CritDMG prefab with a damage-type icon for crits and NormalDMG
 * otherwise. Heal, light-value and shadow numbers all reuse NormalDMG with the plain fade-in
 * animation.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NumberDrawer : MonoBehaviour
{
    /// <summary>
    /// Container for damage numbers on the player side. Its rect size bounds the random spawn
    /// offset.
    /// </summary>
    public GameObject playerSide;
    public GameObject monsterSide;

    /// <summary>
    /// Heal numbers use separate containers from damage numbers, so the two can occupy different
    /// screen areas.
    /// </summary>
    public GameObject playerHealSide;
    public GameObject monsterHealSide;

    public GameObject lightValuePosition;
    public GameObject shadowValuePosition;


    public Color phyColor;
    public Color magColor;
    public Color trueColor;
    public Color healColor;
    public Color lightValueColor;
    public Color shadowColor;


    public Sprite critPhy;
    public Sprite critMag;

    /// <summary>
    /// Set by the side switch and kept between calls. A side matching no case leaves the container
    /// from the previous call, or none on the first call.
    /// </summary>
    private GameObject parent;

    /// <summary>
    /// 绘制数字
    /// </summary>
    public void DrawDamageNumber(TinyLightEnum.DrawNumberSide side,Damage dmg)
    {
        // Set Parent
        switch (side)
        {
            // Picks the container by side. The random placement below offsets from that
            // container's local origin by up to its rect width and height.
            case TinyLightEnum.DrawNumberSide.PlayerSide:
                parent = playerSide;
                break;
            case TinyLightEnum.DrawNumberSide.MonsterSide:
                parent = monsterSide;
                break;
        }

        // Create number
        GameObject curNumber = null;

        // Is CritDmg?
        if (dmg.IsCritDmg)
        {
            // Create critDMG GO
            curNumber = Instantiate(Resources.Load("Prefabs/CritDMG") as GameObject, parent.transform);
            // If Pysical DMG / Magic DMG
            switch (dmg.DmgType)
            {
                // Set icon sprite
                case TinyLightEnum.DamageType.Phy:
                    // Only physical and magic crits get an icon sprite here.
                    curNumber.transform.Find("Icon").gameObject.GetComponent<Image>().sprite = critPhy;
                    break;
                case TinyLightEnum.DamageType.Mag:
                    curNumber.transform.Find("Icon").gameObject.GetComponent<Image>().sprite = critMag;
                    break;

                // True-damage crits and any other type keep the sprite already on the prefab's
                // icon.
                default:
                    break;
            }

        }
        else
            // Create normalDMG GO
            curNumber = Instantiate(Resources.Load("Prefabs/NormalDMG") as GameObject, parent.transform);

        // Get number GO
        TextMeshProUGUI text = curNumber.transform.Find("Number").gameObject.GetComponent<TextMeshProUGUI>();

        // Set value
        text.text = Mathf.CeilToInt(dmg.DmgValue).ToString();

        // Set Color
        switch (dmg.DmgType)
        {
            // The value above is rounded up, so 12.1 shows as "13". Types outside these three keep
            // the prefab's own text colour.
            case TinyLightEnum.DamageType.Phy:
                text.color = phyColor;
                break;
            case TinyLightEnum.DamageType.Mag:
                text.color = magColor;
                break;
            case TinyLightEnum.DamageType.True:
                text.color = trueColor;
                break;
        }

        // Set random position
        curNumber.GetComponent<RectTransform>().localPosition = new Vector3
            (UnityEngine.Random.Range(0, parent.GetComponent<RectTransform>().rect.width),
            UnityEngine.Random.Range(0, parent.GetComponent<RectTransform>().rect.height),
            0);
        // Play Anim
        if (dmg.IsCritDmg)
            curNumber.GetComponent<NumberAnimation>().PlayCritDmgAnim();
        else
            curNumber.GetComponent<NumberAnimation>().PlayNormalDmgAnim();
    }

    /// <summary>
    /// Heal numbers always use NormalDMG with healColor and the fade-in animation, and get a "+"
    /// prefix, so 25 shows as "+25".
    /// </summary>
    public void DrawHealNumber(TinyLightEnum.DrawNumberSide side,int healNumber)
    {
        // Set Parent
        switch (side)
        {
            // Same side choice as for damage, but into the heal containers.
            case TinyLightEnum.DrawNumberSide.PlayerSide:
                parent = playerHealSide;
                break;
            case TinyLightEnum.DrawNumberSide.MonsterSide:
                parent = monsterHealSide;
                break;
        }

        // Create normalDMG GO
        GameObject curNumber = Instantiate(Resources.Load("Prefabs/NormalDMG") as GameObject, parent.transform);

        // Get number GO
        TextMeshProUGUI text = curNumber.transform.Find("Number").gameObject.GetComponent<TextMeshProUGUI>();

        // Set value
        text.text = $"+{healNumber.ToString()}";

        // Set Color
        text.color = healColor;
        
        // Set random position
        curNumber.GetComponent<RectTransform>().localPosition = new Vector3
            (UnityEngine.Random.Range(0, parent.GetComponent<RectTransform>().rect.width),
            UnityEngine.Random.Range(0, parent.GetComponent<RectTransform>().rect.height),
            0);

        // Play Anim
        curNumber.GetComponent<NumberAnimation>().PlayNormalAnim();
    }

    /// <summary>
    /// The caller formats the text, shown exactly as given. Position is random within
    /// lightValuePosition's rect.
    /// </summary>
    public void DrawLightValueNumber(string lightValueString)
    {
        // Create normalDMG GO
        GameObject curNumber = Instantiate(Resources.Load("Prefabs/NormalDMG") as GameObject, lightValuePosition.transform);

        // Get number GO
        TextMeshProUGUI text = curNumber.transform.Find("Number").gameObject.GetComponent<TextMeshProUGUI>();

        // Set value
        text.text = lightValueString;

        // Set Color
        text.color = lightValueColor;

        // Set random position
        curNumber.GetComponent<RectTransform>().localPosition = new Vector3
            (UnityEngine.Random.Range(0, lightValuePosition.GetComponent<RectTransform>().rect.width),
            UnityEngine.Random.Range(0, lightValuePosition.GetComponent<RectTransform>().rect.height),
            0);

        // Play Anim
        curNumber.GetComponent<NumberAnimation>().PlayNormalAnim();
    }

    /// <summary>
    /// Unlike the others, this number sits at the container's origin with no random offset, so
    /// numbers drawn close together overlap.
    /// </summary>
    public void DrawShadowNumber(string shadowNumberString)
    {

        // Create normalDMG GO
        GameObject curNumber = Instantiate(Resources.Load("Prefabs/NormalDMG") as GameObject, shadowValuePosition.transform);

        // Get number GO
        TextMeshProUGUI text = curNumber.transform.Find("Number").gameObject.GetComponent<TextMeshProUGUI>();

        // Set value
        text.text = shadowNumberString;

        // Set Color
        text.color = shadowColor;

        // Set position
        curNumber.GetComponent<RectTransform>().localPosition = new Vector3
            (0,
            0,
            0);

        // Play Anim
        curNumber.GetComponent<NumberAnimation>().PlayNormalAnim();
    }
}
