/*
 * Shows an ending as paged text with a typewriter effect. LoadEndingData sets the background and
 * splits a text resource into pages. SetText or NextPage then choose a page and arm the reveal.
 * After an initial wait, Update reveals one more character every showNextTime seconds.
 * CheckEndText and CheckEndPage let the caller decide whether to skip, advance or finish.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class EndingText : MonoBehaviour {

    public ArrayList text = new ArrayList();

    private int page;
    public Image backImage;
    public Text TextBox;
    public float showWaitMaxTime = 1;
    private float showWaitTime;
    public float showNextTime = 0.1f;
    private bool isStart;
    private float showTime;
    private int showCount;

	void Awake () {
	
	}

	void Update () {
        if (isStart)
        {
            // showWaitTime is reset only in LoadEndingData, so the initial wait of showWaitMaxTime
            // seconds applies only to the first page shown after loading.
            if (showWaitTime > showWaitMaxTime)
            {
                showTime += Time.deltaTime;
                // Example: with showNextTime 0.1 and showTime 0.35, showCount is 3. The reveal
                // stops only once showCount exceeds the page length, so the full page stays on
                // screen for one step before isStart clears.
                showCount = (int)(showTime / showNextTime);
                if (text[page].ToString().Length < showCount)
                {
                    isStart = false;
                    
                }
                else
                {
                    TextBox.text = text[page].ToString().Substring(0, showCount);
                }


            }else
            {
                showWaitTime += Time.deltaTime;
            }
        }
	}

    public void SetText(int newPage , bool isStart)
    {
        // Out-of-range pages are clamped to the first or last page; with an empty list, newPage
        // ends up as -1.
        if(newPage < 0)  newPage = 0;
        else if (newPage > text.Count - 1)  newPage = text.Count - 1;

        this.isStart = isStart;
        page = newPage;
        showTime = 0;
        showCount = 0;

    }

    public void StartText()
    {
        isStart = true;
    }

    public void EndText()
    {
        TextBox.text = text[page].ToString();
        isStart = false;
    }

    public void NextPage()
    {
        page++;
        SetText(page, true);

    }

    public bool CheckEndText()
    {
        if(isStart) return false;

        return true;
    }

    public bool CheckEndPage()
    {
        // True once page is the last index: with 3 pages, 1 < page holds only for page 2.
        if(text.Count - 2 < page)
        { 
            return true;
        }

        return false;
    }

    public void LoadEndingData(int endtype)
    {
        backImage.sprite = Singleton<Data>.Instance.LoadEndingImage(endtype);

        TextBox.text = null;

        text = new ArrayList();
        TextAsset textData = Resources.Load("Ending/" + Singleton<Data>.Instance.endingTextFileName[endtype]) as TextAsset;
        
        {

            string[] lines = textData.text.Split('\n');


            for (int i = 0; i < lines.Length; ++i)
            {
                lines[i] = lines[i].Trim();
            }
            
            // page starts at -1 so that the first kept non-empty line opens page 0 through page++.
            page = -1;
            bool isFuse = true;


            for (int i = 0, n = lines.Length; i < n; ++i)
            {
                // Any line containing // anywhere is dropped entirely.
                if (!lines[i].Contains("//"))
                {

                    if (lines[i].Length != 0)
                    {
                        // A new page starts at the first line and after an empty line followed by a
                        // non-empty one; other lines join the current page with a newline.
                        if(isFuse)
                        {
                            page++;
                            text.Add(lines[i]);
                            isFuse = false;

                        }else
                        {
                            text[page] = text[page] + ("\n") + lines[i];
                        }

                        


                    }else if (lines.Length > i + 1 && lines[i + 1].Length != 0)
                    {
                        isFuse = true;
                    }
                }
            }

        }

        showWaitTime = 0;
        SetText(0 , false);
      

    }

}
