/*
 * A serializable enum with two values, In and Out.
 */
using UnityEngine;
using System;

[Serializable] 
public enum Fade
{
    In,
    Out,
}
