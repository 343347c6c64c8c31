/*
 * Applies stored values: activa copies disparo into nave.time, and Activame2 adds hp, dmg, spd and
 * rof to the player, trn doubled.
 */
using UnityEngine;

public class Pieza : MonoBehaviour {
    
    public Enemigo nave;

    public float disparo;
    public Jugador player;
    public int hp, dmg, spd, trn;
    public float rof;


    public void activa()
    {
        nave.time = disparo;
    }

    public void Activame2()
    {
        player.vidaMax += hp;
        player.dano += dmg;
        player.acel += spd;
        player.espera += rof;
        player.velGiro += trn*2;
    }
}
