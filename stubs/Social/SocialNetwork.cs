// Stand-in for the social network: the player's friends with their names and level scores, the app
// requests sent to the player (gifts and wishes) and what the player sent, held in social.json under
// the data folder and worked on this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace Social
{
    public class Friend
    {
        public string id;
        public string name;
        // Scores by level id.
        public Dictionary<int, int> scores = new Dictionary<int, int>();
    }

    public class Request
    {
        public string id;
        // "Gift" or "Wish".
        public string type;
        public string from;
        public string item;
    }

    public class Sent
    {
        public string to;
        public string type;
        public string item;
    }

    public class SocialNetwork
    {
        public bool connected = true;
        public string playerId = "me";
        public List<Friend> friends = new List<Friend>();
        public List<Request> requests = new List<Request>();
        public List<Sent> sent = new List<Sent>();
        public List<string> posts = new List<string>();

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "social.json"); }
        }

        /// <summary>The network as the data folder holds it; at first the one the program ships in Data/social.json.</summary>
        public static SocialNetwork Load()
        {
            var shipped = Path.Combine(AppContext.BaseDirectory, "Data", "social.json");
            var path = File.Exists(FilePath) ? FilePath : shipped;
            return File.Exists(path) ? JsonConvert.DeserializeObject<SocialNetwork>(File.ReadAllText(path)) : new SocialNetwork();
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(this, Formatting.Indented));
        }

        public void DeleteRequest(string id)
        {
            requests.RemoveAll(x => x.id == id);
            Save();
        }

        /// <summary>Sends to one friend, or to every friend when to is null; false when offline or no such friend.</summary>
        public bool Send(string to, string type, string item)
        {
            var receivers = friends.Where(x => to == null || x.id == to).ToList();
            if (!connected || receivers.Count == 0)
                return false;
            foreach (var friend in receivers)
                sent.Add(new Sent { to = friend.id, type = type, item = item });
            Save();
            return true;
        }

        public bool Post(string text)
        {
            if (!connected)
                return false;
            posts.Add(text);
            Save();
            return true;
        }
    }
}
