/*
 * Sets up a projectile from a CSV row looked up by bullet type, moves it with iTween from a start
 * point toward a target, and on a 2D trigger with a collider tagged AimTag damages that target and
 * applies its goods effect. Init has to run before Fire so Speed, direction and EntityAtk are set.
 * Fire shows the object and marks it in use. Reset runs when the tween completes or after a hit,
 * hiding the object and clearing IsUsing so it can be fired again.
 */
using UnityEngine;

public class Bullet : Entity
{
	private bool _IsUsing = false;
	private EncryInt _EntityAtk = new EncryInt(0);
	private EncryInt _Speed = new EncryInt(0);
	private EncryInt _IsGoods = new EncryInt(0);
	private EncryInt _PowerAdd = new EncryInt(0);
	private EncryInt _AtkAdd = new EncryInt(0);
	private EncryInt _HPAdd = new EncryInt(0);
	private EncryInt _DefAdd = new EncryInt(0);
	private EncryInt _AtkCDSub = new EncryInt(0);
	private EncryInt _AtkAddPer = new EncryInt(0);
	private EncryInt _HPAddPer = new EncryInt(0);
	private EncryInt _DefAddPer = new EncryInt(0);
	private EncryInt _AtkCDSubPer = new EncryInt(0);
	private EncryInt _ChangeBulletID = new EncryInt(0);
	private EncryInt _ContinueTime = new EncryInt(0);
	private EncryInt _HeroType = new EncryInt(0);
	private EncryInt _TempHeroID = new EncryInt(0);

	public string AimTag = string.Empty;
	protected int direction = 1;

	public int EffectID{ get; set; }
	public float Scale{ get; set; }

	public int EntityAtk{ get{return _EntityAtk.Value;} set{_EntityAtk.Value = value;} }
	public int Speed{ get{return _Speed.Value;} set{_Speed.Value = value;} }
	public int IsGoods{ get{return _IsGoods.Value;} set{_IsGoods.Value = value;} }

	public int PowerAdd{ get{return _PowerAdd.Value;} set{_PowerAdd.Value = value;} }

	public int AtkAdd{ get{return _AtkAdd.Value;} set{_AtkAdd.Value = value;} }
	public int HPAdd{ get{return _HPAdd.Value;} set{_HPAdd.Value = value;} }
	public int DefAdd{ get{return _DefAdd.Value;} set{_DefAdd.Value = value;} }
	public int AtkCDSub{ get{return _AtkCDSub.Value;} set{_AtkCDSub.Value = value;} }

	public int AtkAddPer{ get{return _AtkAddPer.Value;} set{_AtkAddPer.Value = value;} }
	public int HPAddPer{ get{return _HPAddPer.Value;} set{_HPAddPer.Value = value;} }
	public int DefAddPer{ get{return _DefAddPer.Value;} set{_DefAddPer.Value = value;} }
	public int AtkCDSubPer{ get{return _AtkCDSubPer.Value;} set{_AtkCDSubPer.Value = value;} }

	public int ChangeBulletID{ get{return _ChangeBulletID.Value;} set{_ChangeBulletID.Value = value;} }
	public int ContinueTime{ get{return _ContinueTime.Value;} set{_ContinueTime.Value = value;} }
	public int HeroType{ get{return _HeroType.Value;} set{_HeroType.Value = value;} }
	public int TempHeroID{ get{return _TempHeroID.Value;} set{_TempHeroID.Value = value;} }

	public bool IsUsing{get{return _IsUsing;}}

	/// <summary>
	/// If no CSV row exists for bulletType, this returns at once and leaves every earlier value in
	/// place.
	/// </summary>
	public void Init (int bulletType, int entityAtk, int direction)
	{
		BulletCsvData csv = CsvDataCached.GetCsvLineData<BulletCsvData> (bulletType);
		if (null == csv) {
			return;
		}
		base.ConfigID = bulletType;
		base.Name = csv.Name;
		base.ModelID = csv.ModelID;

		this.EffectID = csv.EffectID;

		this.Speed = csv.Speed;

		this.IsGoods = csv.IsGoods;

		this.PowerAdd = csv.PowerAdd;

		this.AtkAdd = csv.AtkAdd;
		this.HPAdd = csv.HPAdd;
		this.DefAdd = csv.DefAdd;
		this.AtkCDSub = csv.AtkCDSub;

		this.AtkAddPer = csv.AtkAddPer;
		this.HPAddPer = csv.HPAddPer;
		this.DefAddPer = csv.DefAddPer;
		this.AtkCDSubPer = csv.AtkCDSubPer;
		this.ChangeBulletID = csv.ChangeBulletID;
		this.ContinueTime = csv.ContinueTime;
		this.TempHeroID = csv.TempHeroID;
		this.Scale = csv.Scale;

		this.HeroType = csv.HeroType;

		// Runs after ModelID is assigned, since the model to load comes from the CSV row.
		base.InitModel ();

		this.EntityAtk = entityAtk;
		// Only non-goods bullets get an attack bonus, and a nonzero flat AtkAdd wins over
		// AtkAddPer; for example, entityAtk 100 with AtkAddPer 25 gives (int)(100 * 1.25) = 125.
		if (IsGoods <= 0) {
			if (AtkAdd != 0) {
				this.EntityAtk = this.EntityAtk + AtkAdd;
			} else if (AtkAddPer != 0) {
				this.EntityAtk = (int)(EntityAtk * (AtkAddPer / 100.0f + 1));
			}
		}

		this.direction = direction;
	}

	public void Fire (Vector3 valueFrom, Vector3 valueTo)
	{
		gameObject.SetActive (true);
		gameObject.transform.position = valueFrom;
		_IsUsing = true;
		// Mirrors the target's x coordinate, not the offset from the start point: with direction
		// -1, x = 5 becomes -5.
		valueTo.x *= direction;
		if (IsGoods <= 0) {
			gameObject.GetComponent<SpriteRenderer> ().flipX = direction < 0;
		}
		// The "oncomplete" callback calls Reset by its name on this GameObject, so renaming Reset
		// stops the bullet from being recycled at the end of its path.
		iTween.MoveTo (gameObject, iTween.Hash ("position", valueTo, "speed", Speed, "easetype", iTween.EaseType.linear, "oncomplete", "Reset"));
	}

	public void Reset ()
	{
		gameObject.SetActive (false);
		// Stops the running tween so a bullet reset by a hit doesn't keep moving while it is
		// hidden.
		iTween.Stop (gameObject);
		_IsUsing = false;
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.tag == AimTag) 
		{
			FightEntity fightEntity = other.gameObject.GetComponent<FightEntity> ();
			// Dead targets are skipped, so the bullet flies on through them.
			if (!fightEntity.IsDead) {
				fightEntity.Hurt (EntityAtk);
				fightEntity.GoodsEffect (this);
				// Resetting right after the hit keeps a single bullet from damaging more than
				// once.
				this.Reset ();
			}
		}
	}
}
