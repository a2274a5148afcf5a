/*
 * Plain data for one selectable partner: name, age and picture.
 */
using System;
using UnityEngine;

[Serializable]
public class Partner
{
    public string name;
    public int age;
    public Sprite spriteImage;
}
