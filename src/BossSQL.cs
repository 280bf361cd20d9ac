/*
 * Keeps a static list of card attributes shared across instances, and calls AddBoss once on Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossSQL : MonoBehaviour
{
    public static List<Card.CardAttribute> CardSql = new List<Card.CardAttribute>();


    void Start()
    {
        AddBoss();
    }
    void Update()
    {

    }
    private void AddBoss()
    {
    }
}
