/*
 * Holds a hand-edited table of resource ids with one string field per language, stored in a
 * ScriptableObject loaded from Resources. GetString finds the row for an id and picks the column
 * that matches the language tag reported by LocalizationManager's settings. Ids that are not in
 * the table come back as a visible marker string instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace LANNOLIX.Localization
{
    [ObsoleteAttribute]
    [CreateAssetMenu(fileName = "LocalizationAssetStub", menuName = "LocalizationAssetStub", order = 1)]
    public class LocalizationAssetStub : ScriptableObject 
    {
        protected static LocalizationAssetStub _instance;
        public static LocalizationAssetStub instance
        {
            get
            {
                // The asset is loaded by name from a Resources folder on first access. If it is
                // not found, the field stays null, so every later access retries the load and logs
                // again.
                if(_instance == null)
                {   
                    _instance = Resources.Load<LocalizationAssetStub>("LocalizationAssetStub");
                    if(_instance == null)
                    {
                        Debug.LogError("Unable to find LocalizationAssetStub in the resources folder");
                    }
                }
                return _instance;
            }
        }

        [Serializable]
        public class LocalizationStubObj
        {
            public string resourceID = "";
            public string EN = "";
            public string FR = "";
            public string IT = "";
            public string DE = "";
            public string ES = "";
            public string PTBR = "";
            public string RU = "";
            public string JA = "";
        }

        public List<LocalizationStubObj> localizationStubObjs = new List<LocalizationStubObj>();

        public string GetString(string resourceID)
        {
            // A missing id yields a marker string that includes the id, so gaps show up on screen.
            if(!localizationStubObjs.Any(x=>x.resourceID == resourceID))
            {
                return "MISSING STRING < " + resourceID + " > ";
            }
            else
            {
                // If several rows share an id, the first one in list order is used.
                var localizationObj = localizationStubObjs.First(x => x.resourceID == resourceID);

                switch (LocalizationManager.Instance.localizationSettings.GetLanguageTag())
                {
                    case "en":
                        return localizationObj.EN;
                    case "fr":
                        return localizationObj.FR;
                    case "it":
                        return localizationObj.IT;
                    case "de":
                        return localizationObj.DE;
                    case "es":
                        return localizationObj.ES;
                    case "ptbr":
                        return localizationObj.PTBR;
                    case "ru":
                        return localizationObj.RU;
                    case "ja":
                        return localizationObj.JA;
                }

                // Any language tag not matched above falls back to the English column.
                return localizationObj.EN;
            }
        }
    }
}       
