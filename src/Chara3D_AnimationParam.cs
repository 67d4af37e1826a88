using UnityEngine;

[ System.Serializable ]
public class Chara3D_AnimationParam
{
	public eAnimatorTrigger AnimName;				//攻撃アニメ
	/// <summary>
	/// Higher value means this event takes priority when the attack animation plays.
	/// </summary>
	public int				EventType;				//攻撃アニメ再生時、数値の高いイベントに移行する
	public bool				isDying;				//瀕死？
	public bool				isDown;					//ダウン？
	public bool				isGuard;				//ガード中
	public float			AttackRotation;			//攻撃時に Y 回転角をセット
	public float			RunSpeed;				//走るスピード

	public AnimeTypeLabel	AttackType				//攻撃アニメ種類(剣、槍、柔…etc)
	= AnimeTypeLabel.ONE_HAND_01;

	public eEquipIdle		IdleType				//待機モーション種
	= eEquipIdle.NORMAL;

	/// <summary>
	/// Default 1.0 plays motions at normal speed.
	/// </summary>
	public float			AnimatorSpeed			//モーションスピード
	= 1.0f;
}
