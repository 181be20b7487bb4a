/*
 * Mirrors the chapter hierarchy (chapters, their story elements and each element's gameplays) into
 * plain serializable objects, and writes or reads them as binary files. Each save-data level
 * copies the matching source's flags (for gameplays, also lock state, stars and score) and then
 * recurses into the level below, so one Fill on ChaptersSaveData refreshes the whole tree.
 * EasySerializer does the file I/O with BinaryFormatter and installs VersionDeserializationBinder
 * on both writes and reads, so stored type names resolve against the running assembly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
 
/// <summary>
/// Root of the saved progress tree; the parameterless constructor leaves the list empty so a
/// deserializer or caller can fill it later.
/// </summary>
[Serializable] 
public class ChaptersSaveData {
    public List<ChapterSaveData> chapters = new List<ChapterSaveData>();
    
    public ChaptersSaveData() {
    }

    public ChaptersSaveData(ChaptersSO chapterSO) {
        Fill(chapterSO);
    }

    /// <summary>
    /// Rebuilds the list when the counts differ and otherwise updates each entry in place by index.
    /// For example, 3 saved entries against 4 chapters clears the list and creates 4 fresh entries,
    /// while 4 against 4 keeps the existing objects.
    /// </summary>
    public void Fill(ChaptersSO chapterSO) {
        if(chapterSO.chapters.Count != chapters.Count) {
            chapters.Clear();
            for(int i = 0; i < chapterSO.chapters.Count; i++) {
                chapters.Add(new ChapterSaveData(chapterSO.chapters[i]));
            }
        } else {
            for(int i = 0; i < chapterSO.chapters.Count; i++) {
                chapters[i].Fill(chapterSO.chapters[i]);
            }
        }
    }
}

[Serializable] 
public class ChapterSaveData {
    public bool isComplete = false;
    public List<StoryElemSaveData> storyElems = new List<StoryElemSaveData>();

    public ChapterSaveData() {
    }

    public ChapterSaveData(ChapterElem chapterElem) {
        Fill(chapterElem);
    }

    public void Fill(ChapterElem chapterElem) {
        isComplete = chapterElem.isComplete;
        if(chapterElem.storyElems.Count != storyElems.Count) {
            storyElems.Clear();
            for(int i = 0; i < chapterElem.storyElems.Count; i++) {
                storyElems.Add(new StoryElemSaveData(chapterElem.storyElems[i]));
            }
        } else {
            for(int i = 0; i < chapterElem.storyElems.Count; i++) {
                storyElems[i].Fill(chapterElem.storyElems[i]);
            }
        }
    }
}

[Serializable] 
public class StoryElemSaveData {
    public bool isComplete = false;
    public List<GameplaySaveData> gameplays = new List<GameplaySaveData>();

    public StoryElemSaveData() {
    }

    public StoryElemSaveData(StoryElem storyElem) {
        Fill(storyElem);
    }

    public void Fill(StoryElem storyElem) {
        isComplete = storyElem.isComplete;
        if(storyElem.gameplays.Count != gameplays.Count) {
            gameplays.Clear();
            for(int i = 0; i < storyElem.gameplays.Count; i++) {
                gameplays.Add(new GameplaySaveData(storyElem.gameplays[i]));
            }
        } else {
            for(int i = 0; i < storyElem.gameplays.Count; i++) {
                gameplays[i].Fill(storyElem.gameplays[i]);
            }
        }
    }
}

/// <summary>
/// Leaf of the tree; a freshly built entry starts locked with no stars or score until Fill copies
/// the gameplay's values.
/// </summary>
[Serializable] 
public class GameplaySaveData {
    public bool isComplete = false;
    public bool isLocked = true;
    public int stars = 0;
    public int score = 0;

    public GameplaySaveData() {
    }

    public GameplaySaveData(StoryGameplay gameplay) {
        Fill(gameplay);
    }

    public void Fill(StoryGameplay gameplay) {
        isComplete = gameplay.isComplete;
        isLocked = gameplay.isLocked;
        stars = gameplay.stars;
        score = gameplay.score;
    }
}



public class EasySerializer {

    /// <summary>
    /// Creates or truncates the file at filePath and writes the whole object graph, which
    /// BinaryFormatter accepts only if every type in it is marked Serializable.
    /// </summary>
    public static void SerializeObjectToFile(object serializableObject, string filePath) {
        SetEnvironmentVariables();
        Stream fs = File.Open(filePath, FileMode.Create);
        var bFormatter = new BinaryFormatter();
        bFormatter.Binder = new VersionDeserializationBinder();
        bFormatter.Serialize(fs, serializableObject);
        fs.Close();
    }
 
    /// <summary>
    /// Returns null when no file is found, whether at the existence check or when opening it;
    /// otherwise the deserialized graph comes back as a plain object.
    /// </summary>
    public static object DeserializeObjectFromFile(string filePath) {
        if(File.Exists(filePath) == false)
            return null;

        SetEnvironmentVariables();
        Stream fs = null;
        try {
             fs = File.Open(filePath, FileMode.Open);
        } catch(FileNotFoundException) {
             return null;
        }
        var bFormatter = new BinaryFormatter();
        bFormatter.Binder = new VersionDeserializationBinder();
        object resultObject = bFormatter.Deserialize(fs);
        fs.Close();
        return resultObject;
    }
 
    /// <summary>
    /// Runs before every serialize and deserialize call, so the Mono setting is in place whichever
    /// call happens first.
    /// </summary>
    private static void SetEnvironmentVariables() {
        Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
    }
}



public sealed class VersionDeserializationBinder : SerializationBinder {
    public override Type BindToType(string assemblyName, string typeName) {
        if(!string.IsNullOrEmpty(assemblyName) && !string.IsNullOrEmpty(typeName)) {
            Type typeToDeserialize = null;
            // Replaces the assembly name recorded in the stream with the executing assembly's full
            // name, so a stored type name resolves to the class in the running assembly even if
            // the recorded assembly version differs; empty names return null.
            assemblyName = System.Reflection.Assembly.GetExecutingAssembly().FullName;
            typeToDeserialize = Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));
            return typeToDeserialize;
        }
        return null;
    }
}
