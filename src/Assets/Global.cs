/*
 * Holds the app's shared state in static fields and moves it to and from XML files. Monster slots
 * and player dropdowns change the running totals and raise the two update flags, and Output checks
 * those flags each frame to recompute. save writes any object to a file, loadMons returns a
 * monster list, and loadEncounter replaces the shared encounter.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

namespace Assets
{
    class Global
    {
        /// <summary>
        /// Both flags start true so Output computes its labels on the first frame.
        /// </summary>
        public static bool updateMonster = true;
        public static bool updatePlayers = true;
        /// <summary>
        /// Totals are running sums: each monster slot adds only the change from its last
        /// contribution.
        /// </summary>
        public static int totalXP = 0;
        public static int totalCount = 0;
        public static int playerLvl = 1;
        public static int playerCount = 1;
        public static double totalCR = 0;

        public static List<MonsterDB> monList = new List<MonsterDB>();
        public static Encounter encounter = new Encounter();

        public static void save(object item, string fileName)
        {
            XmlSerializer xml = new XmlSerializer(item.GetType());
            StreamWriter stream = new StreamWriter(fileName);
            xml.Serialize(stream.BaseStream, item);
            stream.Close();
        }

        public static List<MonsterDB> loadMons(string fileName = "")
        {
            XmlSerializer xml = new XmlSerializer(typeof(List<MonsterDB>));
            using FileStream stream = new FileStream(fileName, FileMode.Open);
            XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
            List<MonsterDB> temp = xml.Deserialize(reader) as List<MonsterDB>;
            stream.Close();
            return temp;
        }

        public static void loadEncounter(string fileName = "")
        {
            // An empty name leaves the current encounter unchanged.
            if(string.IsNullOrEmpty(fileName))
            {
                return;
            }
            XmlSerializer xml = new XmlSerializer(typeof(Encounter));
            using FileStream stream = new FileStream(fileName, FileMode.Open);
            XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
            encounter = xml.Deserialize(reader) as Encounter;
            stream.Close();
        }
    }
}
