/*
 * Plain holder grouping a chapter, a story element and its gameplay data; Fill overwrites all
 * three references together.
 */
using UnityEngine;

public class GameStoryInfo
{
    public ChapterElem chapter;
    public StoryElem storyElem;
    public StoryGameplay storyGameplay;

    public void Fill(ChapterElem chapter, StoryElem storyElem, StoryGameplay storyGameplay)
    {
        this.chapter = chapter;
        this.storyElem = storyElem;
        this.storyGameplay = storyGameplay;
    }
}
