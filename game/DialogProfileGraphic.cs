/*
 * Fills a profile dialog for one game type and shows that character's affection progress. The
 * inherited name, graphic and mode images take sprites from their arrays at the gameType index.
 * Affection data in the Data singleton is then refreshed and read. Each of the three character
 * slots has its own block that picks a profile picture by level, sizes targetGauge from one
 * threshold, sets the gauge value to progress within the level, and passes the slot and the raw
 * level to SetGraphic.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Profile dialog that also shows the character's affection picture and the gauge progress.
/// </summary>
public class DialogProfileGraphic : DialogGraphic
{
    /// <summary>
    /// Receives one of the Data profileImage sprites, chosen from the slot and the affection level
    /// on each setSprite call.
    /// </summary>
    public Image profileImage;
    /// <summary>
    /// Reconfigured on every setSprite call. SetSize always gets 0 as its first argument, while
    /// SetGraphic gets the character slot.
    /// </summary>
    public Gauge targetGauge;

    /// <summary>
    /// Start and Update are empty; all work happens when setSprite is called.
    /// </summary>
    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// gameType must be a valid index into characterName, characterGraphic and characterMode. A
    /// value outside 0..8 still sets those three sprites but matches no case, so the picture and
    /// gauge keep their previous state.
    /// </summary>
    public override void setSprite(int gameType)
    {
        nameObject.GetComponent<Image>().sprite = characterName[gameType];
        graphicObject.GetComponent<Image>().sprite = characterGraphic[gameType];
        modeObject.GetComponent<Image>().sprite = characterMode[gameType];
        // Refreshes friendly and friendlyLevel before they are read below.
        Singleton<Data>.Instance.SetFriendly();

        // Types 0/3/6, 1/4/7 and 2/5/8 share character slots 0, 1 and 2 of the affection data.
        switch (gameType)
        {
            // Slot 0 block; the slot 1 and slot 2 blocks below repeat it with their own row and
            // picture indices.
            case 0:
            case 3:
            case 6:
                // Picture index is slot plus 3 per level, capped at level 2: slot 0 uses 0, 3 or
                // 6.
                if (Singleton<Data>.Instance.friendlyLevel[0] >= 2)
                {
                    // Level 3 also lands here, so the picture stops changing after level 2.
                    profileImage.sprite = Singleton<Data>.Instance.profileImage[6];
                }
                else if (Singleton<Data>.Instance.friendlyLevel[0] >= 1)
                {
                    profileImage.sprite = Singleton<Data>.Instance.profileImage[3];
                }
                else
                {
                    profileImage.sprite = Singleton<Data>.Instance.profileImage[0];
                }
                // friendlyUpPoint has three thresholds per character, so level 3 reuses the last
                // one as the gauge size.
                if (Singleton<Data>.Instance.friendlyLevel[0] <= 2)
                {
                    // Size is the threshold of the step being filled. With thresholds 10, 20 and
                    // friendly 25 at level 1, the size is friendlyUpPoint[0,1] = 20 and the value
                    // below is 25 - 10 = 15.
                    targetGauge.SetSize(0, Singleton<Data>.Instance.friendlyUpPoint[0, Singleton<Data>.Instance.friendlyLevel[0]]);
                }
                else
                {
                    targetGauge.SetSize(0, Singleton<Data>.Instance.friendlyUpPoint[0, 2]);
                }

                // Gauge shows progress inside the current level: at level 2 with thresholds 10 and
                // 20 and friendly 35, it shows 35-10-20 = 5.
                switch (Singleton<Data>.Instance.friendlyLevel[0])
                {
                    // There is no default case, so a level outside 0..3 leaves the gauge value as
                    // it was.
                    case 0:
                        targetGauge.SetValue(Singleton<Data>.Instance.friendly[0]);
                        break;
                    case 1:
                        targetGauge.SetValue(Singleton<Data>.Instance.friendly[0] - Singleton<Data>.Instance.friendlyUpPoint[0, 0]);
                        break;
                    case 2:
                        targetGauge.SetValue(Singleton<Data>.Instance.friendly[0] - Singleton<Data>.Instance.friendlyUpPoint[0, 0] - Singleton<Data>.Instance.friendlyUpPoint[0, 1]);
                        break;
                    // Level 3 shows the whole value against the last threshold size.
                    case 3:
                        targetGauge.SetValue(Singleton<Data>.Instance.friendly[0]);
                        break;
                }
                // Gets the uncapped level, unlike the picture and the size, which stop at level 2.
                targetGauge.SetGraphic(0, Singleton<Data>.Instance.friendlyLevel[0]);
                break;
            // Slot 1: pictures 1, 4 and 7, and row 1 of friendlyUpPoint.
            case 1:
            case 4:
            case 7:
                if (Singleton<Data>.Instance.friendlyLevel[1] >= 2)
                {
                    profileImage.sprite = Singleton<Data>.Instance.profileImage[7];
                }
                else if (Singleton<Data>.Instance.friendlyLevel[1] >= 1)
                {
                    profileImage.sprite = Singleton<Data>.Instance.profileImage[4];
                }
                else
                {
                    profileImage.sprite = Singleton<Data>.Instance.profileImage[1];
                }
                if (Singleton<Data>.Instance.friendlyLevel[1] <= 2)
                {
                    targetGauge.SetSize(0, Singleton<Data>.Instance.friendlyUpPoint[1, Singleton<Data>.Instance.friendlyLevel[1]]);
                }              
                else
                {
                    targetGauge.SetSize(0, Singleton<Data>.Instance.friendlyUpPoint[1, 2]);
                }

                switch (Singleton<Data>.Instance.friendlyLevel[1])
                {
                    case 0:
                        targetGauge.SetValue(Singleton<Data>.Instance.friendly[1]);
                        break;
                    case 1:
                        targetGauge.SetValue(Singleton<Data>.Instance.friendly[1] - Singleton<Data>.Instance.friendlyUpPoint[1, 0]);
                        break;
                    case 2:
                        targetGauge.SetValue(Singleton<Data>.Instance.friendly[1] - Singleton<Data>.Instance.friendlyUpPoint[1, 0] - Singleton<Data>.Instance.friendlyUpPoint[1, 1]);
                        break;
                    case 3:
                        targetGauge.SetValue(Singleton<Data>.Instance.friendly[1]);
                        break;
                }
                // Slot index 1 selects this character's gauge graphic set.
                targetGauge.SetGraphic(1, Singleton<Data>.Instance.friendlyLevel[1]);
                break;
            // Slot 2: pictures 2, 5 and 8, and row 2 of friendlyUpPoint.
            case 2:
            case 5:
            case 8:
                if (Singleton<Data>.Instance.friendlyLevel[2] >= 2)
                {
                    profileImage.sprite = Singleton<Data>.Instance.profileImage[8];
                }
                else if (Singleton<Data>.Instance.friendlyLevel[2] >= 1)
                {
                    profileImage.sprite = Singleton<Data>.Instance.profileImage[5];
                }
                else
                {
                    profileImage.sprite = Singleton<Data>.Instance.profileImage[2];
                }
                if (Singleton<Data>.Instance.friendlyLevel[2] <= 2)
                {
                    targetGauge.SetSize(0, Singleton<Data>.Instance.friendlyUpPoint[2, Singleton<Data>.Instance.friendlyLevel[2]]);
                }
                else
                {
                    targetGauge.SetSize(0, Singleton<Data>.Instance.friendlyUpPoint[2, 2]);
                }

                switch (Singleton<Data>.Instance.friendlyLevel[2])
                {
                    case 0:
                        targetGauge.SetValue(Singleton<Data>.Instance.friendly[2]);
                        break;
                    case 1:
                        targetGauge.SetValue(Singleton<Data>.Instance.friendly[2] - Singleton<Data>.Instance.friendlyUpPoint[2, 0]);
                        break;
                    case 2:
                        targetGauge.SetValue(Singleton<Data>.Instance.friendly[2] - Singleton<Data>.Instance.friendlyUpPoint[2, 0] - Singleton<Data>.Instance.friendlyUpPoint[2, 1]);
                        break;
                    case 3:
                        targetGauge.SetValue(Singleton<Data>.Instance.friendly[2]);
                        break;
                }
                // Slot index 2 with the raw level, as in the other blocks.
                targetGauge.SetGraphic(2, Singleton<Data>.Instance.friendlyLevel[2]);
                break;

        }
    }
}
