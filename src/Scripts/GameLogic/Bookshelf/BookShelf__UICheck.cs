/*
 * Check window shown after a book is finished, with the player's name, the money earned and any
 * awards. It must be filled through the three-argument FillRamka, because the one-argument
 * override clears checkValid and OpenWindow then logs an error. Opening plays both particle
 * systems and brings up the tap hint after one second. Closing is ignored for the first second and
 * then hands over to the review window after 0.25 s.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UICheck : UIRamkaBookshelfBase {

    public UILabel playerNameLabel;
    public UILabel moneyLabel;
    public ParticleSystem particles;
    public ParticleSystem particlesMoney;
    public GameResources gameResources;


    public UIBookAward[] uiBookAwards = new UIBookAward[0];
    public UITable table;

    float timeStamp;
    bool checkValid = false;

    protected override void Start() {
        base.Start();
    }

    protected override void Initialize() {
        base.Initialize();
        
    }

    public override void FillRamka(BookBase book) {
        checkValid = false;

        base.FillRamka(book);
    }

    public void FillRamka(BookBase book, int moneyEarned, List<BookAward> awards) {
        FillRamka(book);

        checkValid = true;

        playerNameLabel.text = gameResources.playerResources.playerName;
        moneyLabel.text = "$" + moneyEarned;

        UIBookAward uiAward;
        BookAward award;
        for(int i = 0; awards != null && i < awards.Count; i++) {
            Debug.Log(awards[i].type);
        }


        // Each award widget shows the first award of its type, found with List.Find, and is hidden
        // when none matches or the list is null; the table is then repositioned to fit the shown
        // entries.
        for(int i = 0; i < uiBookAwards.Length; ++i) {
            uiAward = uiBookAwards[i];

            if(awards != null) {
                award = awards.Find(a => a.type == uiAward.type);
            }
            else {
                award = null;
            }

            if(award != null) {
                uiAward.Fill(award);
                uiAward.Show();

            }
            else {
                uiAward.Hide();
            }
        }

        table.Reposition();
    }

    public override void OpenWindow() {
        if(!checkValid) {
            Debug.LogError("Congrats, u just fucked up!:: Use FillRamka(BookBase book, int moneyEarned, List<BookAward> awards) to fill");
        }

        timeStamp = Time.realtimeSinceStartup;
        base.OpenWindow();
        particles.Play();
        particlesMoney.Play();
        BookShelf.Instance.SetTapToContinue(true, 1);
    }

    public override void HideWindow() {
        // Uses real time, so the one-second guard holds even when the game's time scale changes.
        if(Time.realtimeSinceStartup - timeStamp > 1) {
            base.HideWindow();
            BookShelf.Instance.ShowReview(book, 0.25f);
            BookShelf.Instance.SetTapToContinue(false); 
            particles.Stop();
            particlesMoney.Stop();
        }
    }
}
