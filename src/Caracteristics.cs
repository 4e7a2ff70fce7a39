/*
 * Plain holder for a character's attack, resistance, life amount and power, with unchecked get/set
 * properties; Power values 0–2 are what CaracteristicsChoices.ChoosePower casts its index into.
 */
using UnityEngine;

public class Caracteristics : MonoBehaviour
{
    private int m_attack;
    private int m_resistance;
    private int m_life_amount;
    private Power m_power;

    public int Attack { get => m_attack; set => m_attack = value; }
    public int Resistance { get => m_resistance; set => m_resistance = value; }
    public int LifeAmount { get => m_life_amount; set => m_life_amount = value; }
    public Power Power { get => m_power; set => m_power = value; }
}

public enum Power
{
    Shockwave = 0, MagicRay = 1, Heal = 2
}
