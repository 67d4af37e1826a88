/*
 * Holds one entry of battle result display data: either a message with color, animation name,
 * critical flag and wait time, or an experience and job-point pair. Each constructor fills only
 * its own subset of fields and leaves the rest at their defaults, so readers should check
 * damageType before trusting a field.
 */
using UnityEngine;
using lorriMex;


public class BattleDamageInfo
{
    public eDamageType          damageType;
    public rLanguageText        message;
    public int                  message_param;
    public SetColorLabel        colorType;
    public string               animationName;
    public bool                 useCritical;
    public float                waitTime;
    public SystemTextLabel      add_label;

    // EXP
    public int  exp_param;
    public int  jp_param;

    /// <summary>
    /// Full message entry; exp_param and jp_param stay 0.
    /// </summary>
    public BattleDamageInfo(eDamageType damage_type,rLanguageText _message, int _message_param , SetColorLabel _colorType, string _animationName ,bool _useCritical ,float _waitTime , SystemTextLabel _add_label)
    {
        damageType   = damage_type;
        message      = _message;
        message_param = _message_param;
        colorType    = _colorType;
        animationName = _animationName;
        useCritical  = _useCritical;
        waitTime     = _waitTime;
        add_label    = _add_label;
    }
    /// <summary>
    /// Experience entry: message is null, and colorType, useCritical and add_label keep their
    /// default values.
    /// </summary>
    public BattleDamageInfo(eDamageType damage_type,int _exp , int _jp, float _waitTime )
    {
        damageType      = damage_type;
        message         = null;
        message_param   = 0;
        exp_param       = _exp;
        jp_param        = _jp;
        waitTime        = _waitTime;
        animationName   = "exp";
    }

    /// <summary>
    /// Shorter message entry; message_param stays 0, useCritical stays false and add_label keeps
    /// its default.
    /// </summary>
    public BattleDamageInfo(eDamageType damage_type,rLanguageText _message , SetColorLabel _colorType, string _animationName , float _waitTime )
    {
        damageType   = damage_type;
        message      = _message;
        colorType    = _colorType;
        animationName = _animationName;
        waitTime     = _waitTime;
        animationName = "top";
    }

}
