/*
 * Power-up kinds. None is zero, so an unset field means no power-up.
 */
using UnityEngine;

public enum PowerUpType
{
    None,
    Magnetor,
    Eclator,
    Destructor,
    Propulsor,
    Meteor,
    esquivator,
    invador
}
