/*
 * Turns XML text assets and the save file into game objects with XmlSerializer. Most table loaders
 * pass a name to Load<T>, which prefixes it with "Data/", loads that TextAsset from Resources and
 * deserializes its text as T. LoadTask parses the Task asset itself and deserializes each list
 * separately. LoadSave and Save share one file under Application.persistentDataPath, so whatever
 * Save writes is what the next LoadSave reads back.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Reads the XML tables under Resources/Data and reads/writes the save file.
/// </summary>
public static class Persistence
{
    const string SaveFile = "save.xml";

    public static PlayerData LoadPlayer()
    {
        return Load<PlayerData>("Player");
    }

    public static HeroData LoadHero(int index)
    {
        // The index is appended as it is, so an index of 3 loads Data/Hero3.
        return Load<HeroData>("Hero" + index);
    }

    public static List<Equip> LoadEquips()
    {
        return Load<List<Equip>>("Equips");
    }

    public static EvolutionData LoadEvolution()
    {
        return Load<EvolutionData>("Evolution");
    }

    public static ShopData LoadShop()
    {
        return Load<ShopData>("Shop");
    }

    /// <summary>
    /// Read list by list (one ArrayOfTask per TaskType, in order): XmlSerializer fails to build a
    /// reader for TaskData's List&lt;Task&gt;[] as a whole.
    /// </summary>
    public static TaskData LoadTask()
    {
        // This uses the same "Data/" prefix as Load<T>. The root must hold a Tasks element.
        XElement root = XElement.Parse(Resources.Load<TextAsset>("Data/Task").text);
        XmlSerializer serializer = new XmlSerializer(typeof(List<Task>));
        List<List<Task>> lists = new List<List<Task>>();
        // Children are read in document order, so array index n holds the list from the n-th
        // child.
        foreach (XElement list in root.Element("Tasks").Elements())
        {
            using (XmlReader reader = list.CreateReader())
            {
                lists.Add((List<Task>)serializer.Deserialize(reader));
            }
        }
        TaskData data = new TaskData();
        data.Tasks = lists.ToArray();
        return data;
    }

    public static Guide LoadGuide(Guide.GuideType type)
    {
        // The enum member's name becomes part of the asset name: Data/Guide_ followed by that
        // name.
        return Load<Guide>("Guide_" + type);
    }

    public static Config LoadConfig()
    {
        return Load<Config>("Config");
    }

    /// <summary>
    /// The save in the data folder, or a new game when there is none.
    /// </summary>
    public static Data.SaveData LoadSave()
    {
        string path = Path.Combine(Application.persistentDataPath, SaveFile);
        if (!File.Exists(path))
        {
            // With no file yet, the game starts from SaveData.Empty(), so a first start needs no
            // save on disk.
            return Data.SaveData.Empty();
        }
        XmlSerializer serializer = new XmlSerializer(typeof(Data.SaveData));
        using (FileStream stream = File.OpenRead(path))
        {
            return (Data.SaveData)serializer.Deserialize(stream);
        }
    }

    public static void Save(Data.SaveData save)
    {
        string path = Path.Combine(Application.persistentDataPath, SaveFile);
        XmlSerializer serializer = new XmlSerializer(typeof(Data.SaveData));
        // File.Create truncates an existing file, so each call rewrites the whole save.
        using (FileStream stream = File.Create(path))
        {
            serializer.Serialize(stream, save);
        }
    }

    static T Load<T>(string name)
    {
        // Resources.Load gives null for a missing asset, so asset.text then throws.
        TextAsset asset = Resources.Load<TextAsset>("Data/" + name);
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        using (StringReader reader = new StringReader(asset.text))
        {
            return (T)serializer.Deserialize(reader);
        }
    }

    public static Challenge LoadChallenge()
    {
        return Load<Challenge>("Challenge");
    }

    public static List<LevelInfo> LoadLevels()
    {
        return Load<List<LevelInfo>>("Levels");
    }

    public static DropData LoadChest()
    {
        return Load<DropData>("Chest");
    }
}
