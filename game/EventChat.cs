/*
 * Types out one character chat line, one letter per Text cell, and loads each character's chat
 * lines and tuning values into Data. setText picks a line for an event type from the chat lists
 * that LoadCharacterData fills. It strips the shake tag, cuts the line to the cell count, shifts
 * the cells for even or odd length, and derives the time per letter. Update calls showText every
 * frame; after a delay, showText writes the letters centred on cell 7 until the full line shows
 * and isEnd is set. setEnd lets callers skip ahead, and checkIsEnd reports completion.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Shows one character chat line per cell, typed out over showMaxTime, and loads per-character chat
/// lines and tuning values.
/// </summary>
public class EventChat : Singleton<EventChat>
{
    /// <summary>
    /// Each cell holds one letter. setText clears every cell and truncates lines to the number of
    /// cells.
    /// </summary>
    [HideInInspector]
    public Text[] chatText;

    /// <summary>
    /// Found in Start under a fixed child path; OpenWindow and CloseWindow need Start to have run
    /// first.
    /// </summary>
    private Animator textAnim;

    /// <summary>
    /// Seconds of typing elapsed; clamped to showMaxTime once the line is complete.
    /// </summary>
    [HideInInspector]
    public float showTime;
    /// <summary>
    /// Delay counter counted up to waitmaxTime before typing starts; reset only by setText.
    /// </summary>
    [HideInInspector]
    public float waitTime;

    /// <summary>
    /// Resource names under CharacterData, indexed by num in LoadCharacterData and CheckLength.
    /// </summary>
    public string[] textFileName = new string[9];
    /// <summary>
    /// Current line. While it is null, showText writes nothing.
    /// </summary>
    private string drawText;

    /// <summary>
    /// Number of letters written so far, recomputed from showTime each frame.
    /// </summary>
    [HideInInspector]
    public int showCount;
    /// <summary>
    /// Seconds per letter, set in setText from showMaxTime and the line length.
    /// </summary>
    [HideInInspector]
    public float nextCountTime;

    /// <summary>
    /// Remembers whether the cells currently carry the +12 shift, so the shift is applied or undone
    /// only when the parity changes.
    /// </summary>
    private bool isEvenNumber;
    /// <summary>
    /// Set once the full line is shown or when setEnd(true) is called.
    /// </summary>
    [HideInInspector]
    public bool isEnd;

    /// <summary>
    /// Null drawText keeps showText idle until the first setText call.
    /// </summary>
    void Start()
    {
        drawText = null;
        textAnim = transform.FindChild("scene/IngameWidth/TextBox").GetComponent<Animator>();
    }

    /// <summary>
    /// Typing advances by frame time, so it follows Time.deltaTime.
    /// </summary>
    void Update()
    {
        showText();
    }

    /// <summary>
    /// Counters and cells are reset before a new line is chosen, so any earlier line disappears at
    /// once.
    /// </summary>
    public void setText(Data.EventType type)
    {
        showCount = 0;
        showTime = 0;
        waitTime = 0;
        isEnd = false;

        for (int i = 0,n = chatText.Length; i < n; i++)
        {
            chatText[i].text = string.Empty;            
        }

        // The none type matches no case, so drawText keeps whatever it held before.
        switch (type)
        {
            case Data.EventType.success:
                // Random.Range with int arguments excludes the upper bound, so any index
                // 0..Count-1 can be picked. After LoadCharacterData each list holds at least its
                // placeholder.
                drawText = (string)Singleton<Data>.Instance.characterData.chatData.success[Random.Range(0, Singleton<Data>.Instance.characterData.chatData.success.Count)];
                break;
            case Data.EventType.failed:
                drawText = (string)Singleton<Data>.Instance.characterData.chatData.failed[Random.Range(0, Singleton<Data>.Instance.characterData.chatData.failed.Count)];
                break;
            case Data.EventType.clear:
                // The rank from GetRank, cast to int, indexes the five-entry clear array.
                drawText = Singleton<Data>.Instance.characterData.chatData.clear[(int)Singleton<GameController>.Instance.GetRank()];
                break;
            case Data.EventType.gameover:
                drawText = (string)Singleton<Data>.Instance.characterData.chatData.gameover[Random.Range(0, Singleton<Data>.Instance.characterData.chatData.gameover.Count)];
                break;
        }

        // The shake tag is removed from the shown text and requests a screen shake.
        if (drawText.Contains("<揺らす>"))
        {
            drawText = drawText.Replace("<揺らす>",string.Empty);
            // Only set here; nothing in this class clears it.
            Singleton<GameController>.Instance.isShake = true;
        }

        // A line longer than the cells is cut to fit them.
        if (drawText.Length > chatText.Length)
        {
            // With 15 cells, an 18-letter line keeps its first 15 letters.
            drawText = drawText.Substring(0, chatText.Length);
        }

        //x軸をずらす
        if (drawText.Length % 2 == 0)
        {
            // Shifting only on a parity change keeps the offset at 0 or +12. An even line after an
            // odd one moves every cell right by 12, a second even line moves nothing, and the next
            // odd line moves them back.
            if (isEvenNumber == false)
            { 
                for (int i = 0, n = chatText.Length; i < n; i++)
                {
                    chatText[i].rectTransform.anchoredPosition = new Vector2(chatText[i].rectTransform.anchoredPosition.x + 12  , chatText[i].rectTransform.anchoredPosition.y);
                }
            }
            isEvenNumber = true;
        }
        else
        {            
            if(isEvenNumber == true)
            { 
                for (int i = 0, n = chatText.Length; i < n; i++)
                {
                    chatText[i].rectTransform.anchoredPosition = new Vector2(chatText[i].rectTransform.anchoredPosition.x - 12, chatText[i].rectTransform.anchoredPosition.y);
                }

            }
            isEvenNumber = false;
        }



        //チャットが流れるのに掛かる時間 / 文字数
        nextCountTime = Singleton<Data>.Instance.showMaxTime / drawText.Length;
    }

    /// <summary>
    /// With showMaxTime 3 and a 6-letter line, nextCountTime is 0.5. At 1.2 s of typing showCount
    /// is 2, and after 3 s all 6 letters are forced and isEnd is set.
    /// </summary>
    public void showText()
    {
        if (drawText != null) 
        {
            // Typing starts after waitmaxTime seconds of delay.
            if (waitTime > Singleton<Data>.Instance.waitmaxTime)
            {
                // Time accumulates only after the wait, so the total time on screen is about
                // waitmaxTime plus showMaxTime.
                showTime += Time.deltaTime;
                // Past showMaxTime the full line is forced and isEnd is set.
                if (showTime > Singleton<Data>.Instance.showMaxTime)
                {
                    // Clamping keeps showTime from growing while the line stays on screen.
                    showTime = Singleton<Data>.Instance.showMaxTime;
                    showCount = drawText.Length;
                    isEnd = true;
                }
                else
                {
                    // The cast floors, so a letter appears only after its full interval has
                    // passed.
                    showCount = (int)(showTime / nextCountTime);
                }

                // All shown letters are rewritten each frame starting from letter 0. Integer
                // division places a 6-letter line in cells 4 to 9.
                for (int i = 0; i < showCount; i++)
                {
                    // Line of length L fills cells 7 - L/2 onward; a 15-character line uses cells
                    // 0..14.
                    chatText[i + 7 - drawText.Length / 2].text = drawText.Substring(i, 1);                    
                }

            }
            else
            {
                // A call to setEnd during this delay does not skip it; the full line appears only
                // after the wait ends.
                waitTime += Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Polled by callers to know when the current line has finished.
    /// </summary>
    public bool checkIsEnd()
    {
        return isEnd;
    }

    /// <summary>
    /// Setting true skips to the full line on the next showText.
    /// </summary>
    public void setEnd(bool getEnd)
    {
        // Passing false only clears the flag; showTime and showCount are left as they are.
        isEnd = getEnd;
        if (isEnd == true)
        {
            // The next showText call, once the wait has passed, writes every letter.
            showTime = Singleton<Data>.Instance.showMaxTime;
            showCount = drawText.Length;
        }
    }

    /// <summary>
    /// Stops further writing; the cells keep the letters already shown.
    /// </summary>
    public void deleteText()
    {
        drawText = null;
    }

    /// <summary>
    /// Plays the animator state by name on the text box found in Start.
    /// </summary>
    public void OpenWindow()
    {
        textAnim.Play("openTextbox");
    }

    public void CloseWindow()
    {
        textAnim.Play("closeTextbox");
    }

    /// <summary>
    /// Each list starts with a placeholder that is removed when its section's first line is added, so
    /// a file lacking a section, or with an empty one, still yields one line.
    /// </summary>
    public void LoadCharacterData(int num)
    {
        // New lists replace the previous character's lines on every load.
        Singleton<Data>.Instance.characterData.chatData.success = new ArrayList();
        Singleton<Data>.Instance.characterData.chatData.failed = new ArrayList();
        // clear is indexed by Data.RankData; ranks without a line in the file keep the placeholder.
        Singleton<Data>.Instance.characterData.chatData.clear = new string[5];
        Singleton<Data>.Instance.characterData.chatData.gameover = new ArrayList();
        Singleton<Data>.Instance.characterData.chatData.success.Add("データなし");
        Singleton<Data>.Instance.characterData.chatData.failed.Add("データなし");
        for (int i = 0; i < 5; i++)
        {
            Singleton<Data>.Instance.characterData.chatData.clear[i] = "データなし";
        }
        Singleton<Data>.Instance.characterData.chatData.gameover.Add("データなし");

        // Current section. Headers and $ tuning lines are read only while this is none.
        Data.EventType textNum = Data.EventType.none;

        // Resources.Load with the as-cast gives a TextAsset from the CharacterData folder.
        TextAsset textData = Resources.Load("CharacterData/" + textFileName[num]) as TextAsset;

        {

            // Splitting on both characters turns each CRLF into an extra empty entry, which the
            // length check below skips.
            string[] lines = textData.text.Split('\r', '\n');

            for (int i = 0; i < lines.Length; i++)
            {
                // [END] closes the current section before the line itself is considered.
                if (lines[i].Contains("[END]"))
                {
                    textNum = Data.EventType.none;
                }

                // Lines containing "//" and empty lines are skipped in every section.
                if (!lines[i].Contains("//") && lines[i].Length != 0)
                {
                    // Headers are recognised only outside a section, so a header inside an
                    // unclosed section is stored as a chat line.
                    switch (textNum)
                    {
                        case Data.EventType.success:
                            // The length check only logs; the line is stored even when too long.
                            CheckLength(lines[i] , num);
                            // ArrayList.Remove takes out the first matching placeholder, so after
                            // the first real line these calls find nothing to remove.
                            Singleton<Data>.Instance.characterData.chatData.success.Remove("データなし");
                            Singleton<Data>.Instance.characterData.chatData.success.Add(lines[i]);
                            break;
                        case Data.EventType.failed:
                            CheckLength(lines[i], num);
                            Singleton<Data>.Instance.characterData.chatData.failed.Remove("データなし");
                            Singleton<Data>.Instance.characterData.chatData.failed.Add(lines[i]);
                            break;
                        case Data.EventType.clear:
                            // A line in this section without a rank tag is ignored. Tags are
                            // stripped one after another, so a line with [S][A] stores "[A] text"
                            // for S and "text" for A.
                            if (lines[i].Contains("[S]"))
                            {
                                lines[i] = lines[i].Replace("[S]", string.Empty).Trim();
                                CheckLength(lines[i], num);
                                Singleton<Data>.Instance.characterData.chatData.clear[(int)Data.RankData.S] = lines[i];
                            }
                            if (lines[i].Contains("[A]"))
                            {
                                lines[i] = lines[i].Replace("[A]", string.Empty).Trim();
                                CheckLength(lines[i], num);
                                Singleton<Data>.Instance.characterData.chatData.clear[(int)Data.RankData.A] = lines[i];
                            }
                            if (lines[i].Contains("[B]"))
                            {
                                lines[i] = lines[i].Replace("[B]", string.Empty).Trim();
                                CheckLength(lines[i], num);
                                Singleton<Data>.Instance.characterData.chatData.clear[(int)Data.RankData.B] = lines[i];
                            }
                            if (lines[i].Contains("[C]"))
                            {
                                lines[i] = lines[i].Replace("[C]", string.Empty).Trim();
                                CheckLength(lines[i], num);
                                Singleton<Data>.Instance.characterData.chatData.clear[(int)Data.RankData.C] = lines[i];
                            }
                            if (lines[i].Contains("[D]"))
                            {
                                lines[i] = lines[i].Replace("[D]", string.Empty).Trim();
                                CheckLength(lines[i], num);
                                Singleton<Data>.Instance.characterData.chatData.clear[(int)Data.RankData.D] = lines[i];
                            }

                            break;
                        case Data.EventType.gameover:
                            CheckLength(lines[i], num);
                            Singleton<Data>.Instance.characterData.chatData.gameover.Remove("データなし");
                            Singleton<Data>.Instance.characterData.chatData.gameover.Add(lines[i]);
                            break;
                        case Data.EventType.none:
                            // Several headers on one line let the last match win.
                            if (lines[i].Contains("[@成功テキスト]"))
                            {
                                textNum = Data.EventType.success;
                            }
                            if (lines[i].Contains("[@失敗テキスト]"))
                            {
                                textNum = Data.EventType.failed;
                            }
                            if (lines[i].Contains("[@クリアテキスト]"))
                            {
                                textNum = Data.EventType.clear;
                            }
                            if (lines[i].Contains("[@ゲームオーバーテキスト]"))
                            {
                                textNum = Data.EventType.gameover;
                            }
                            // Tuning lines are key=value; the key text picks the field and the
                            // value must parse as an int or int.Parse throws.
                            if (lines[i].Contains("$"))
                            {
                                // Half- and full-width spaces are removed before the value is parsed.
                                lines[i] = lines[i].Replace(" ", string.Empty);
                                // The full-width space is removed too, so "$key = 12" becomes
                                // "$key=12".
                                lines[i] = lines[i].Replace("　", string.Empty);


                                // "$key=12" splits into "$key" and "12". A line without '=' has no
                                // second element, and reading valueTitle[1] throws.
                                string[] valueTitle = lines[i].Split('=');

                                // Keys are matched with Contains, so each check below is tried on
                                // every tuning line.
                                if (valueTitle[0].Contains("_初期ハート"))
                                {
                                    Singleton<Data>.Instance.characterData.firstHeart = int.Parse(valueTitle[1]);
                                }
                                if (valueTitle[0].Contains("_最大ハート"))
                                {
                                    Singleton<Data>.Instance.characterData.maxHeart = int.Parse(valueTitle[1]);
                                }
                                if (valueTitle[0].Contains("_顔上げ最低時間"))
                                {
                                    Singleton<Data>.Instance.characterData.headUpMin = int.Parse(valueTitle[1]);
                                }
                                if (valueTitle[0].Contains("_顔上げ最高時間"))
                                {
                                    Singleton<Data>.Instance.characterData.headUpMax = int.Parse(valueTitle[1]);
                                }
                                // The same value sets both the current and the first decrease
                                // amount.
                                if (valueTitle[0].Contains("_ハート減少量"))
                                {
                                    Singleton<Data>.Instance.characterData.decreaseHeart = int.Parse(valueTitle[1]);
                                    Singleton<Data>.Instance.characterData.decreaseFirstHeart = int.Parse(valueTitle[1]);
                                }
                                if (valueTitle[0].Contains("_ハート追加減少量"))
                                {
                                    Singleton<Data>.Instance.characterData.decreaseAddHeart = int.Parse(valueTitle[1]);
                                }
                                if (valueTitle[0].Contains("_Sランク"))
                                {
                                    Singleton<Data>.Instance.characterData.sRankCount = int.Parse(valueTitle[1]);
                                }
                                if (valueTitle[0].Contains("_Aランク"))
                                {
                                    Singleton<Data>.Instance.characterData.aRankCount = int.Parse(valueTitle[1]);
                                }
                                if (valueTitle[0].Contains("_Bランク"))
                                {
                                    Singleton<Data>.Instance.characterData.bRankCount = int.Parse(valueTitle[1]);
                                }
                                if (valueTitle[0].Contains("_Cランク"))
                                {
                                    Singleton<Data>.Instance.characterData.cRankCount = int.Parse(valueTitle[1]);
                                }
                                if (valueTitle[0].Contains("_Dランク"))
                                {
                                    Singleton<Data>.Instance.characterData.dRankCount = int.Parse(valueTitle[1]);
                                }

                                // These values go to Data itself rather than to characterData, so
                                // the last file loaded sets them.
                                if (valueTitle[0].Contains("_S親密度"))
                                {
                                    Singleton<Data>.Instance.friendlyPoint[(int)Data.RankData.S] = int.Parse(valueTitle[1]);
                                }
                                if (valueTitle[0].Contains("_A親密度"))
                                {
                                    Singleton<Data>.Instance.friendlyPoint[(int)Data.RankData.A] = int.Parse(valueTitle[1]);
                                }
                                if (valueTitle[0].Contains("_B親密度"))
                                {
                                    Singleton<Data>.Instance.friendlyPoint[(int)Data.RankData.B] = int.Parse(valueTitle[1]);
                                }
                                if (valueTitle[0].Contains("_C親密度"))
                                {
                                    Singleton<Data>.Instance.friendlyPoint[(int)Data.RankData.C] = int.Parse(valueTitle[1]);
                                }
                                if (valueTitle[0].Contains("_D親密度"))
                                {
                                    Singleton<Data>.Instance.friendlyPoint[(int)Data.RankData.D] = int.Parse(valueTitle[1]);
                                }
                            }
                            break;
                        // Any other section value ignores the line.
                        default:
                            break;
                    }

                }
            }
        }

    }

    /// <summary>
    /// Only logs lines of 16 or more characters; the text is returned unchanged and callers ignore
    /// the result.
    /// </summary>
    string CheckLength(string text , int num)
    {
        // A 16-letter line is logged together with its file name taken from textFileName[num].
        if (text.Length >= 16)
        {
            Debug.Log("Error テキストが１６文字以上です ： " + text);
            Debug.Log("FileName:" + textFileName[num]);
        }

        return text;

    }
}
