/*
 * Runs the loading scene. Init raises m_IsLoad so Scene_Update skips the sequence, unloads
 * resources, builds the prefab once, awakes the LOAD-only sequence, starts the prefab UI, selects
 * LOAD and then clears the flag. Teardown ends the key announcement, waits for any fade, hides the
 * object, ends the prefab UI, then destroys the sequence.
 */
using System.Collections;
using UnityEngine;
using lorriMex;

public class Scene_Load_Behaviour : SceneBehaviour
{
	static	public	Scene_Load_Prefab	R			= null;
	static private string m_ClassName = "Scene_Load";
	// ==================================================
	static public SeqManager SEQ = new SeqManager(
		// --------------------------------------------------
		m_ClassName,
		// --------------------------------------------------
		new SeqInfo( new Seq_Load_Load(),	(int)eLoadState.LOAD,		eLoadState.LOAD.ToString() ) );
	// ==================================================
	private	bool	m_IsLoad;
	// ==================================================
	protected override	string	GetScenePrefabName()	{
		return m_ClassName;
	}
	// --------------------------------------------------
	public override	void	CreateScenePrefab()	{
		if ( IsCreatedScenePrefab() == true )	{ return; }
		R	= _CreateScenePrefab() as Scene_Load_Prefab;
		// Runs only on first creation, because the guard above returns before it when the prefab
		// already exists.
		R.Initialize();
	}
	// ==================================================
	public override	IEnumerator	Scene_IInit()	{
		// Raised before the first yield, so Scene_Update returns early until the prefab exists and
		// LOAD has been selected.
		m_IsLoad	= true;
		SetGameObjectActive( true );
		SetCanvasGroupAlpha( false );
		yield return null;

		GlobalParam.I.laungageChange.UpdateObject();
		GameSystem.I.ReleaseSpriteAtlasCache();
		yield return GameSystem.I.UnloadResource();

		CreateScenePrefab();

		yield return SEQ.Senece_IAwake( this );
		R.StartPrefab();

		// LOAD is selected before the flag drops, so the first real update already runs it.
		SEQ.ChangeSeq( (int)eLoadState.LOAD );
		SetCanvasGroupAlpha( true );
		m_IsLoad	= false;
		Scene_InitEnd();
	}
	// --------------------------------------------------
	public override	IEnumerator	Scene_IDestroy()	{
		UIKeyAnnounce.I.EndAnimation();
		while (Scene_System_Behaviour.R.isFade() == true) {
			yield return null;
		}

		SetGameObjectActive( false );
		SetCanvasGroupAlpha( false );
		// Stops the UI and disables the canvas before the sequence is destroyed.
		R.EndPrefab();

		yield return SEQ.Senece_IDestroy();

		Scene_ReleaseEnd();
	}
	// --------------------------------------------------
	public override	void	Scene_Update()	{
		if(m_IsLoad)
		{
			return;
		}

		SEQ.UpdateSeq();
	}
	// ==================================================
}
