/*
 * Serializable study table state: researched item and its research time.
 */
using UnityEngine;
[System.Serializable]
public class StudyTableProfile
{
    public float ResearchTime;
    public string ItemName;
}
