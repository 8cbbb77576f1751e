/*
 * Works out the layer masks for the Default, Player and Enemy layers once, as statics, for physics
 * queries and filtering.
 */
using UnityEngine;

public static class LayerUtils
{
    public static readonly LayerMask DEFAULT_MASK = LayerMask.GetMask("Default");
    public static readonly LayerMask PLAYER_MASK = LayerMask.GetMask("Player");
    public static readonly LayerMask ENEMY_MASK = LayerMask.GetMask("Enemy");

}
