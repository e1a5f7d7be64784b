/*
 * Lists tower types: four take the values 0 to 3 and four take 10 to 13, with Error at -1.
 */
using UnityEngine;

public enum eTowerType
{
    Error = -1,

    Electronic = 0,
    Wind,
    Fire,
    Ice,

    Earth = 10,
    Storm,
    Volcano,
    Water,
}
