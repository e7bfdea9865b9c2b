/*
 * Loads a text asset from Resources, splits it into lines and then commas, and indexes each row by
 * its first field, skipping the first two lines and any blank line.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CSVHelper
{
    public static Dictionary<string, string[]> Read(string path)
    {
        Dictionary<string, string[]> data = new Dictionary<string, string[]>();
        TextAsset binAsset = Resources.Load<TextAsset>(path);

        string[] lines = binAsset.text.Split('\n');
        for (int i = 2; i < lines.Length; i++)
        {
            if(string.IsNullOrEmpty(lines[i]))continue;
            string[] row = lines[i].Split(',');
            // When a first field repeats, the first row seen is kept and later ones are dropped.
            if (!data.ContainsKey(row[0]))
            {
                data.Add(row[0],row);
            }

        }

        return data;
    }

   
}
