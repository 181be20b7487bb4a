/*
 * Plays sound effects and fades theme music in and out for the scene it lives in. Each effect
 * request creates a child GameObject with its own AudioSource under one of two anchor children,
 * SfxAnchor for gameplay and menu sounds or SfxStoryAnchor for story sounds, and records it in
 * allSfxObj. Update later destroys objects whose source has stopped. Many play methods first look
 * for a child already named after the clip and return if one exists, so that sound has at most one
 * live instance. Themes are inspector-assigned AudioSources that ThemeTurnUp and ThemeSilence ramp
 * by attaching VolumeChange components, and Start copies the mute settings from GameManager.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Needs child objects named SfxAnchor and SfxStoryAnchor under its own transform, because Awake
/// calls .gameObject on the FindChild result and throws a NullReferenceException when either is
/// missing. A child named Theme is optional.
/// </summary>
public class SndManager : MonoBehaviourSingleton<SndManager>
{
	/// <summary>
	/// INVALID is the zero value, so a SND_TYPE field that is never set reads as INVALID.
	/// </summary>
	public enum SND_TYPE
	{
		INVALID,

		MENU,
		GAMEPLAY,
		STORY
	}

	/// <summary>
	/// Selects the AudioSource that ThemeSilence and ThemeTurnUp act on. T_MENU maps to ThemeMenu,
	/// T_GAMEPLAY to ThemeGamePlay, and each T_STORY_ value to one ThemeStory field;
	/// T_STORY_DARK_ROOM maps to ThemeStoryRoom.
	/// </summary>
	public enum THEME_TYPE
	{
		T_MENU,
		T_GAMEPLAY,
		
		T_STORY_HOTEL,
		T_STORY_DARK_ROOM,
		T_STORY_BURZA_TLO,
		T_STORY_BLUES,
		T_STORY_BURZA_WNETRZE,
		T_STORY_ULICA,
		T_STORY_GROZA,
		T_STORY_RADIO,
		T_STORY_TAXI,
		T_STORY_NAPIECIE,
		T_STORY_POSCIG,
		T_STORY_CHEERFUL,
		T_STORY_SAMOLOT,
		T_STORY_NOC,
		T_STORY_SZCZURY,
		T_STORY_CHILLOUT,
		T_STORY_WODA,
		T_STORY_PAROWIEC,
		T_STORY_POCIAG,
		T_STORY_KRYPTA
	}

	public SND_TYPE Type;
	
	/// <summary>
	/// Game Play sfx
	/// </summary>
	[Header("Gameplay Sfx")]
	public AudioClip[] SfxGemsSelect = new AudioClip[7];

	/// <summary>
	/// Parent for every non-story effect object, assigned once in Awake. The duplicate checks run
	/// FindChild on this transform, so only objects created under it count as already playing.
	/// </summary>
	private GameObject sfxAnchor;

	/// <summary>
	/// Story Sfx
	/// </summary>
	[Header("Story Sfx")]
	public AudioClip sfxBrama;
	public AudioClip sfxGrzmot;
	public AudioClip sfxDrzwiOtwieranie;
	public AudioClip SfxDramatycznyDzwiek;
	public AudioClip SfxDrzwiHuk;
	public AudioClip SfxDrzwiSkrzypienie;
	public AudioClip SfxDeski;
	public AudioClip SfxDzwonek;
	public AudioClip SfxKrokiChod;
	public AudioClip SfxKrotkiBieg;
	public AudioClip SfxKlamkaSzarpanie;
	public AudioClip SfxLiscie;
	public AudioClip SfxMagiaNapisy;
	public AudioClip SfxMagiaSowa;
	public AudioClip SfxNewChapter;
	public AudioClip SfxOgien;
	public AudioClip SfxPapierSzelest;
	public AudioClip SfxPisanieMaszyna;
	public AudioClip SfxPapierKrotki;
	public AudioClip sfxPrzeszukiwanie;
	public AudioClip SfxPociagOdjazd;
	public AudioClip SfxPiskOpon;
	public AudioClip SfxPukanie;
	public AudioClip SfxRewolwer;
	public AudioClip SfxSygnalizacja;
	public AudioClip sfxSzelest;
	public AudioClip SfxSerce;
	public AudioClip SfxSzuflada;
	public AudioClip SfxSygnalDlugi;
	public AudioClip SfxSygnalZajetosci;
	public AudioClip SfxUderzenie;
	public AudioClip SfxWykrecanieNumeru;
	public AudioClip SfxWytrychy;
	public AudioClip SfxZapalka;
	public AudioClip SfxZapalniczka;
	public AudioClip SfxZarowka;

	//Story Objects
	private GameObject _sfxStoryAnchor;
	/// <summary>
	/// Looks up the child lazily whenever the cache is null, so story methods can resolve the
	/// anchor even if Awake has not filled the cache yet. The setter overwrites the cache with no
	/// lookup.
	/// </summary>
	private GameObject sfxStoryAnchor
	{
		get
		{
			// Unity's overloaded null comparison is also true for a destroyed object, so a
			// destroyed anchor triggers a fresh lookup by name.
			if (_sfxStoryAnchor == null)
				_sfxStoryAnchor = gameObject.transform.FindChild("SfxStoryAnchor").gameObject;
			return _sfxStoryAnchor;
		}
		set { _sfxStoryAnchor = value; }
	}

	/// <summary>
	/// Gameplay Theme Clips
	/// </summary>
	[Header("Gameplay Theme Clips")]
	public AudioClip ThemeChillout;
	public AudioClip SfxGemsFalling;
	public AudioClip SfxGemsBlow;
	public AudioClip SfxColumnRowBlow;
	public AudioClip SfxOwlBlow;
	public AudioClip SfxSpark;
	public AudioClip SfxGemDownFall;
	public AudioClip SfxClockTick1;
	public AudioClip SfxClockTick2;
	public AudioClip SfxRemoveDust;
	public AudioClip SfxRemoveMud;
	public AudioClip SfxWinLevel;
	public AudioClip SfxLoseLevel;
	public AudioClip SfxGemCreateSpecial;
	public AudioClip SfxCalcPoints;
	public AudioClip SfxFlareGlassStar;
	public AudioClip SfxShuffling;

	public AudioClip SfxGemChangeColor;
	public AudioClip SfxGemChangePos;
	public AudioClip SfxTimeOut;

	public AudioClip SfxStarBlow;
	public AudioClip SfxStarUpdate;
	public AudioClip SfxPowerRemoveOne;
	public AudioClip SfxPowerShuffling;
	public AudioClip SfxBombBlow;
	public AudioClip SfxLighting;
	public AudioClip SfxMagnyfiers_collect;
	public AudioClip SfxMagnyfiers_item;
	public AudioClip SfxMovesLeft;
	public AudioClip SfxTablets;
	public AudioClip SfxSpecialGem;

	/// <summary>
	/// Gameplay Themes
	/// </summary>
	[Header("Gameplay Themes")]
	public AudioSource ThemeGamePlay;

	/// <summary>
	/// Menu Themes
	/// </summary>
	[Header("Menu Themes")]
	public AudioSource ThemeMenu;

	/// <summary>
	/// Menu Sfx
	/// </summary>
	[Header("Menu Sfx")]
	public AudioClip SfxButtonClick;
	public AudioClip SfxClickNonActive;
	public AudioClip SfxPaperTurnPage;
	public AudioClip SfxNewChapterBurn;

	/// <summary>
	/// Story Themes
	/// </summary>
	[Header("Story themes")]
	public AudioSource ThemeStoryHotel;
    /// <summary>
    /// Bound to THEME_TYPE.T_STORY_DARK_ROOM in both ThemeSilence and ThemeTurnUp.
    /// </summary>
    public AudioSource ThemeStoryRoom;
    public AudioSource ThemeStoryBurzaTlo;
    public AudioSource ThemeStoryBurzaWnetrze;
	public AudioSource ThemeStoryUlica;
	public AudioSource ThemeStoryBlues;
    public AudioSource ThemeStoryGroza;
    public AudioSource ThemeStoryRadio;
    public AudioSource ThemeStoryTaxi;
    public AudioSource ThemeStoryNapiecie;
    public AudioSource ThemeStoryPoscig;
    public AudioSource ThemeStoryCheerful;
    public AudioSource ThemeStorySamolot;
    public AudioSource ThemeStoryNoc;
    public AudioSource ThemeStorySzczury;
    public AudioSource ThemeStoryChillout;
    public AudioSource ThemeStoryWoda;
    public AudioSource ThemeStoryParowiec;
    public AudioSource ThemeStoryPociag;
    public AudioSource ThemeStoryKrypta;


    /// <summary>
    /// Start overwrites this from GameManager.IsSound, so an inspector value does not survive into
    /// play. While it is true, each Play method returns before creating an object, and
    /// StopStarUpdate and StopTimeOut also return immediately.
    /// </summary>
    public bool muteSfx = false;
	/// <summary>
	/// Changing this field alone mutes nothing. Only SetMuteMusic pushes the value onto
	/// AudioSources, and Start calls it once after reading GameManager.IsMusic.
	/// </summary>
	public bool muteMusic = false;

	private GameObject _theme;
	/// <summary>
	/// Unlike sfxStoryAnchor, a missing Theme child leaves the cache null instead of throwing.
	/// Callers therefore test the result before using it, as SetMuteMusic does.
	/// </summary>
	public GameObject theme
	{
		get
		{
			if (!_theme)
			{
				Transform t = gameObject.transform.FindChild("Theme");
				if (t)
				{
					_theme = t.gameObject;
				}
			}
			return _theme;
		}
		set
		{
			_theme = value;
		}
	}

	/// <summary>
	/// Resolves the three child objects once, before any Start runs. Missing SfxAnchor or
	/// SfxStoryAnchor throws here, while a missing Theme child is tolerated.
	/// </summary>
	void Awake()
	{
		sfxAnchor = gameObject.transform.FindChild("SfxAnchor").gameObject;

		// Skipped when the sfxStoryAnchor property has already cached the child.
		if (_sfxStoryAnchor == null)
			_sfxStoryAnchor = gameObject.transform.FindChild("SfxStoryAnchor").gameObject;

		if (!_theme)
		{
			Transform t = gameObject.transform.FindChild("Theme");
			if (t)
			{
				_theme = t.gameObject;
			}
		}
	}

	// Use this for initialization
	void Start()
	{
		// Only the music flag is applied to sources right away. The effect flag is consulted on
		// every later Play call instead.
		muteSfx = !GameManager.IsSound();
		muteMusic = !GameManager.IsMusic();
		SetMuteMusic(muteMusic);
	}

	/// <summary>
	/// Walks every child currently under the story anchor and attaches a MuteSound component to
	/// each. Children that already carry a VolumeChange are skipped unless IsUpVol reports true, so
	/// sounds already being faded by SilenceStorySfx or PlayDrzwiOtwieranie(float, float) keep
	/// their own fade.
	/// </summary>
	public void StopPageSnd()
	{
		for (int i = 0; i < sfxStoryAnchor.transform.childCount; i++)
		{
			GameObject go = sfxStoryAnchor.transform.GetChild(i).gameObject;
			VolumeChange vmod = go.GetComponent<VolumeChange>();
			// A child without VolumeChange always falls through to get MuteSound.
			if (vmod && !vmod.IsUpVol()) continue;
			sfxStoryAnchor.transform.GetChild(i).gameObject.AddComponent<MuteSound>();
		}
	}

	/// <summary>
	/// Matches on exact GameObject name. Story play methods name their objects after the clip, so
	/// pass the clip's name. Every matching child is faded, including each of the three
	/// PlayWykrecanieNumeru copies.
	/// </summary>
	public void SilenceStorySfx(string sfxName)
	{
		for (int i = 0; i < sfxStoryAnchor.transform.childCount; i++)
		{
			Transform t = sfxStoryAnchor.transform.GetChild(i);
			if (t.name.Equals(sfxName))
			{
				// Lunch(false, 0, 2) is the same call ThemeSilence makes with its default speed of
				// 2. A child with this VolumeChange is later skipped by StopPageSnd unless IsUpVol
				// reports true.
				t.gameObject.AddComponent<VolumeChange>().Lunch(false, 0, 2);
			}
		}
	}

	/// <summary>
	/// Sets mute on the Theme child's AudioSource and on each story theme field from
	/// ThemeStoryBurzaTlo to ThemeStoryKrypta that is assigned. The sources are listed one by one,
	/// so a new theme field has no effect here until a branch is added for it.
	/// </summary>
	public void SetMuteMusic(bool value)
	{
		if (theme)
		{
			// Throws if the Theme child has no AudioSource component.
			theme.GetComponent<AudioSource>().mute = value;
		}
		if (ThemeStoryBurzaTlo)
		{
			// The field is already an AudioSource. GetComponent returns the first AudioSource on
			// that same GameObject, which is the field itself when the object holds only one.
			ThemeStoryBurzaTlo.GetComponent<AudioSource>().mute = value;
		}
		if (ThemeStoryBurzaWnetrze)
		{
			ThemeStoryBurzaWnetrze.GetComponent<AudioSource>().mute = value;
		}
		if (ThemeStoryUlica)
		{
			ThemeStoryUlica.GetComponent<AudioSource>().mute = value;
		}
		if (ThemeStoryBlues)
		{
			ThemeStoryBlues.GetComponent<AudioSource>().mute = value;
		}
		if (ThemeStoryGroza)
		{
			ThemeStoryGroza.GetComponent<AudioSource>().mute = value;
		}
		if (ThemeStoryRadio)
		{
			ThemeStoryRadio.GetComponent<AudioSource>().mute = value;
		}
		if (ThemeStoryTaxi)
		{
			ThemeStoryTaxi.GetComponent<AudioSource>().mute = value;
		}
		if (ThemeStoryNapiecie)
		{
			ThemeStoryNapiecie.GetComponent<AudioSource>().mute = value;
		}
		if (ThemeStoryPoscig)
		{
			ThemeStoryPoscig.GetComponent<AudioSource>().mute = value;
		}
		if (ThemeStoryCheerful)
		{
			ThemeStoryCheerful.GetComponent<AudioSource>().mute = value;
		}
		if (ThemeStorySamolot)
		{
			ThemeStorySamolot.GetComponent<AudioSource>().mute = value;
		}
		if (ThemeStoryNoc)
		{
			ThemeStoryNoc.GetComponent<AudioSource>().mute = value;
		}
		if (ThemeStorySzczury)
		{
			ThemeStorySzczury.GetComponent<AudioSource>().mute = value;
		}
		if (ThemeStoryChillout)
		{
			ThemeStoryChillout.GetComponent<AudioSource>().mute = value;
		}
		if (ThemeStoryWoda)
		{
			ThemeStoryWoda.GetComponent<AudioSource>().mute = value;
		}
		if (ThemeStoryParowiec)
		{
			ThemeStoryParowiec.GetComponent<AudioSource>().mute = value;
		}
		if (ThemeStoryPociag)
		{
			ThemeStoryPociag.GetComponent<AudioSource>().mute = value;
		}
		if (ThemeStoryKrypta)
		{
			ThemeStoryKrypta.GetComponent<AudioSource>().mute = value;
		}
	}

	/// <summary>
	/// Holds every object playSfx creates, whichever anchor it sits under. Update removes entries
	/// once their object is destroyed or its source has stopped.
	/// </summary>
	private List<GameObject> allSfxObj = new List<GameObject>();

	/// <summary>
	/// Creates a new GameObject under parent, gives it an AudioSource with the requested volume,
	/// clip and pitch, starts it, and returns the object so callers can attach more components. The
	/// name argument matters: duplicate checks and SilenceStorySfx find objects by this name. A
	/// delay above 0 uses PlayDelayed, so both the default of -1 and an explicit 0 start playback
	/// immediately.
	/// </summary>
	public GameObject playSfx(GameObject parent, AudioClip clip, string name, bool loop = false, float vol = 1f, float pitch = 1f,float delay = -1)
	{
		// The placeholder name is replaced two lines later by the caller's name.
		GameObject sfxGo = new GameObject("SfxObject");
		sfxGo.transform.parent = parent.transform;
		sfxGo.name = name;

		AudioSource aSource = sfxGo.AddComponent<AudioSource>();
		aSource.volume = vol;
		aSource.clip = clip;
		aSource.pitch = pitch;
		if (delay > 0)
			aSource.PlayDelayed(delay);
		else
			aSource.Play();
		// Setting loop after Play still applies to the running source. A looping source keeps
		// isPlaying true, so Update never removes it on its own.
		aSource.loop = loop;

		allSfxObj.Add(sfxGo);
		return sfxGo;
	}

	public void PlayTimeOuScratchingSfx()
	{
		string name = "scratching";
		var played = false;

		if (muteSfx)
			return;

		for (int i = 0; i < allSfxObj.Count; i++)
			if (allSfxObj[i].name.Equals(name))
			{
				played = true;
				break;
			}
	}

	public void PlayPaperTab()
	{
		if (muteSfx)
			return;

		// The check succeeds while an earlier copy is still a child. That lasts until Update
		// destroys the object after its clip ends, so clicks inside that window are dropped.
		if (sfxAnchor.transform.FindChild(SfxPaperTurnPage.name) != null)
			return;

		playSfx(sfxAnchor, SfxPaperTurnPage, SfxPaperTurnPage.name);
	}

	public void PlayClickBtn()
	{
		if (muteSfx)
			return;

		// Same single-instance rule as PlayPaperTab: a second click while the first object still
		// exists plays nothing.
		if (sfxAnchor.transform.FindChild(SfxButtonClick.name) != null)
			return;

		playSfx(sfxAnchor, SfxButtonClick, SfxButtonClick.name);
	}

	/// <summary>
	/// No duplicate check here, so rapid calls produce overlapping copies.
	/// </summary>
	public void PlayNonActiveBtn()
	{
		if (muteSfx)
			return;

		playSfx(sfxAnchor, SfxClickNonActive, SfxClickNonActive.name);
	}

	/// <summary>
	/// Story effects go under sfxStoryAnchor, which is the only parent StopPageSnd and
	/// SilenceStorySfx search.
	/// </summary>
	public void PlayMagiaSowa()
	{
		if (muteSfx)
			return;

		playSfx(sfxStoryAnchor, SfxMagiaSowa, SfxMagiaSowa.name);
	}

	public void PlaySygnalZajetosci()
	{
		if (muteSfx)
			return;

		playSfx(sfxStoryAnchor, SfxSygnalZajetosci, SfxSygnalZajetosci.name);
	}

	public void PlayMagiaNapisy()
	{
		if (muteSfx)
			return;

		playSfx(sfxStoryAnchor, SfxMagiaNapisy, SfxMagiaNapisy.name);
	}

	public void PlayLiscie()
	{
		if (muteSfx)
			return;

		playSfx(sfxStoryAnchor, SfxLiscie, SfxLiscie.name);
	}

	public void PlayPociagOdjazd()
	{
		if (muteSfx)
			return;

		playSfx(sfxStoryAnchor, SfxPociagOdjazd, SfxPociagOdjazd.name);
	}

	public void PlayRewolwer()
	{
		if (muteSfx)
			return;

		playSfx(sfxStoryAnchor, SfxRewolwer, SfxRewolwer.name);
	}

	public void PlaySygnalDlugi()
	{
		if (muteSfx)
			return;

		playSfx(sfxStoryAnchor, SfxSygnalDlugi, SfxSygnalDlugi.name);
	}

	public void PlayZarowka()
	{
		if (muteSfx)
			return;

		playSfx(sfxStoryAnchor, SfxZarowka, SfxZarowka.name);
	}

	public void PlayNewChapter()
	{
		if (muteSfx)
			return;

		// Logs and returns when the clip is unassigned. The neighbouring methods read clip.name
		// with no check and throw on an unassigned clip.
		if (SfxNewChapter == null)
		{
			Debug.LogError("SfxNewChapter == null");
			return;
		}

		playSfx(sfxStoryAnchor, SfxNewChapter, SfxNewChapter.name);
	}

	public void PlaySzuflada()
	{
		if (muteSfx)
			return;

		playSfx(sfxStoryAnchor, SfxSzuflada, SfxSzuflada.name);
	}

	public void PlayWykrecanieNumeru()
	{
		if (muteSfx)
			return;

		// Three copies share one name and start at 0, 1.1 and 2.2 seconds. The first passes a
		// delay of 0, which is not above 0, so it plays at once.
		playSfx(sfxStoryAnchor, SfxWykrecanieNumeru, SfxWykrecanieNumeru.name, false, 1f, 1f, 0);
		playSfx(sfxStoryAnchor, SfxWykrecanieNumeru, SfxWykrecanieNumeru.name, false, 1f, 1f, 1.1f);
		playSfx(sfxStoryAnchor, SfxWykrecanieNumeru, SfxWykrecanieNumeru.name, false, 1f, 1f, 2.2f);
	}

	public void PlayUderzenie()
	{
		if (muteSfx)
			return;

		playSfx(sfxStoryAnchor, SfxUderzenie, SfxUderzenie.name);
	}

	public void PlayWytrychy()
	{
		if (muteSfx)
			return;

		playSfx(sfxStoryAnchor, SfxWytrychy, SfxWytrychy.name);
	}

	public void PlaySygnalizacja()
	{
		if (muteSfx)
			return;

		playSfx(sfxStoryAnchor, SfxSygnalizacja, SfxSygnalizacja.name);
	}

	public void PlayPiskOpon()
	{
		if (muteSfx)
			return;

		playSfx(sfxStoryAnchor, SfxPiskOpon, SfxPiskOpon.name);
	}

	public void PlayDeski()
	{
		if (muteSfx)
			return;

		playSfx(sfxStoryAnchor, SfxDeski, SfxDeski.name);
	}

	public void PlayKlamkaSzarpanie()
	{
		if (muteSfx)
			return;

		// Plays at half volume, the 0.5 passed as vol.
		playSfx(sfxStoryAnchor, SfxKlamkaSzarpanie, SfxKlamkaSzarpanie.name, false, 0.5f);
	}

	public void PlayPukanie()
	{
		if (muteSfx)
			return;

		playSfx(sfxStoryAnchor, SfxPukanie, SfxPukanie.name);
	}

	public void PlayPapierSzelest()
	{
		if (muteSfx)
			return;

		playSfx(sfxStoryAnchor, SfxPapierSzelest, SfxPapierSzelest.name);
	}

	public void PlayDrzwiSkrzypienie()
	{
		if (muteSfx)
			return;

		playSfx(sfxStoryAnchor, SfxDrzwiSkrzypienie, SfxDrzwiSkrzypienie.name);
	}

	public void PlayKrotkiBieg()
	{
		if (muteSfx)
			return;

		playSfx(sfxStoryAnchor, SfxKrotkiBieg, SfxKrotkiBieg.name);
	}

	/// <summary>
	/// A delay of 0 or less behaves like the parameterless overload.
	/// </summary>
	public void PlayKrotkiBieg(float delay)
	{
		if (muteSfx)
			return;

		playSfx(sfxStoryAnchor, SfxKrotkiBieg, SfxKrotkiBieg.name,false,1f,1f,delay);
	}

	public void PlaySerce()
	{
		if (muteSfx)
			return;

		playSfx(sfxStoryAnchor, SfxSerce, SfxSerce.name);
	}

	public void PlayKrokiChod()
	{
		if (muteSfx)
			return;

		playSfx(sfxStoryAnchor, SfxKrokiChod, SfxKrokiChod.name);
	}

	public void PlayDzwonek()
	{
		if (muteSfx)
			return;

		playSfx(sfxStoryAnchor, SfxDzwonek, SfxDzwonek.name);
	}

	public void PlayPapierKrotki()
	{
		if (muteSfx)
			return;

		playSfx(sfxStoryAnchor, SfxPapierKrotki, SfxPapierKrotki.name);
	}

	public void PlayPisanieMaszyna()
	{
		if (muteSfx)
			return;

		playSfx(sfxStoryAnchor, SfxPisanieMaszyna, SfxPisanieMaszyna.name);
	}

	public void PlayDrzwiHuk()
	{
		if (muteSfx)
			return;

		playSfx(sfxStoryAnchor, SfxDrzwiHuk, SfxDrzwiHuk.name);
	}

	public void PlayDramatycznyDzwiek()
	{
		if (muteSfx)
			return;

		playSfx(sfxStoryAnchor, SfxDramatycznyDzwiek, SfxDramatycznyDzwiek.name);
	}

	public void PlayOgien()
	{
		if (muteSfx)
			return;

		// Loops until something removes or silences it. Ways to do so are SilenceStorySfx with
		// SfxOgien's name, StopPageSnd, or destroying the object.
		playSfx(sfxStoryAnchor, SfxOgien, SfxOgien.name, true);
	}

	public void PlaySzelest()
	{
		if (muteSfx)
			return;

		playSfx(sfxStoryAnchor, sfxSzelest, sfxSzelest.name, false, 0.5f);
	}

	public void PlayPrzeszukiwanie()
	{
		if (muteSfx)
			return;

		playSfx(sfxStoryAnchor, sfxPrzeszukiwanie, sfxPrzeszukiwanie.name, false, 0.5f);
	}

	public void PlayBrama()
	{
		if (muteSfx)
			return;

		// Checked for assignment, so a missing clip is skipped silently instead of throwing on
		// .name.
		if (sfxBrama)
			playSfx(sfxStoryAnchor, sfxBrama, sfxBrama.name, false, 0.5f);
	}

	public void PlayDrzwiOtwieranie()
	{
		if (muteSfx)
			return;

		playSfx(sfxStoryAnchor, sfxDrzwiOtwieranie, sfxDrzwiOtwieranie.name, false, 0.5f);
	}

	/// <summary>
	/// Unlike the other overload, the caller chooses volume and pitch, and the sound is faded out.
	/// A VolumeChange fading down is attached right after playback starts, with SetDelay(0.35f)
	/// chained on the object Lunch returns.
	/// </summary>
	public void PlayDrzwiOtwieranie(float vol, float pitch)
	{
		if (muteSfx)
			return;

		var sfx = playSfx(sfxStoryAnchor, sfxDrzwiOtwieranie, sfxDrzwiOtwieranie.name, false, vol, pitch);
		sfx.AddComponent<VolumeChange>().Lunch(false, 0, 0.5f).SetDelay(0.35f);
	}

	public void PlayGrzmot(float volume)
	{
		if (muteSfx)
			return;

		// The caller supplies the volume. An unassigned clip is skipped.
		if (sfxGrzmot)
			playSfx(sfxStoryAnchor, sfxGrzmot, sfxGrzmot.name, false, volume);
	}

	public void PlayStoryZapalka()
	{
		if (muteSfx)
			return;

		playSfx(sfxStoryAnchor, SfxZapalka, SfxZapalka.name);
	}

	public void PlayStoryZapalniczka()
	{
		if (muteSfx)
			return;

		playSfx(sfxStoryAnchor, SfxZapalniczka, SfxZapalniczka.name);
	}

	/// <summary>
	/// Gameplay effects go under sfxAnchor, so StopPageSnd and SilenceStorySfx never touch them.
	/// </summary>
	public void PlayStarBlow()
	{
		if (muteSfx)
			return;
		playSfx(sfxAnchor, SfxStarBlow, SfxStarBlow.name);
	}

	public void PlayStarUpdate()
	{

		if (muteSfx)
			return;

		// Keeps the looping star sound to a single instance. Without this check, each call would
		// stack another endless loop.
		if (sfxAnchor.transform.FindChild(SfxStarUpdate.name) != null) return;

		playSfx(sfxAnchor, SfxStarUpdate, SfxStarUpdate.name, true);
	}

	/// <summary>
	/// Destroys the looping object at once. Update then finds the null entry in allSfxObj and
	/// removes it.
	/// </summary>
	public void StopStarUpdate()
	{
		if (muteSfx)
			return;

		Transform star = sfxAnchor.transform.FindChild(SfxStarUpdate.name);
		if (star == null) return;
		// Destroy takes effect at the end of the frame, so a PlayStarUpdate call in the same frame
		// still finds the child and returns.
		Destroy(star.gameObject);
	}

	public void PlayPowerRemoveOne()
	{
		if (muteSfx)
			return;
		playSfx(sfxAnchor, SfxPowerRemoveOne, SfxPowerRemoveOne.name);
	}

	public void PlayPowerShuffling()
	{
		if (muteSfx)
			return;
		playSfx(sfxAnchor, SfxPowerShuffling, SfxPowerShuffling.name);
	}

	public void PlayBombBlow()
	{
		if (muteSfx)
			return;

		if (sfxAnchor.transform.FindChild(SfxBombBlow.name) != null) return;

		playSfx(sfxAnchor, SfxBombBlow, SfxBombBlow.name);
	}

	public void PlayLighting()
	{
		if (muteSfx)
			return;

		if (sfxAnchor.transform.FindChild(SfxLighting.name) != null) return;

		playSfx(sfxAnchor, SfxLighting, SfxLighting.name);
	}

	public void PlayMagnyfiersCollect()
	{
		if (muteSfx)
			return;

		if (sfxAnchor.transform.FindChild(SfxMagnyfiers_collect.name) != null) return;

		playSfx(sfxAnchor, SfxMagnyfiers_collect, SfxMagnyfiers_collect.name);
	}

	public void PlayMagnyfiersItemFound()
	{
		if (muteSfx)
			return;

		playSfx(sfxAnchor, SfxMagnyfiers_item, SfxMagnyfiers_item.name);
	}

	public void PlayTimeOut()
	{
		if (muteSfx)
			return;

		if (sfxAnchor.transform.FindChild(SfxTimeOut.name) != null) return;
		if (muteSfx) return;
		// Looping, so the sound lasts until StopTimeOut or another component ends it.
		playSfx(sfxAnchor, SfxTimeOut, SfxTimeOut.name, true);
	}

	public void StopTimeOut()
	{
		if (muteSfx)
			return;

		Transform timeOut = sfxAnchor.transform.FindChild(SfxTimeOut.name);
		if (timeOut == null) return;
		// Attaches MuteSound instead of destroying the object directly as StopStarUpdate does.
		timeOut.gameObject.AddComponent<MuteSound>();
	}

	public void PlayTablets()
	{
		if (muteSfx)
			return;

		if (sfxAnchor.transform.FindChild(SfxTablets.name) != null) return;
		playSfx(sfxAnchor, SfxTablets, SfxTablets.name);
	}

	/// <summary>
	/// Picks a clip by group size: index = amount - 1, clamped at the top only. With the default
	/// seven slots, amount 3 gives index 2 and amount 10 gives 9, clamped to 6. Callers must pass
	/// amount of at least 1, and each slot used must hold a clip because its name is read.
	/// </summary>
	public void PlayGemsSelect(int amount)
	{
		if (muteSfx)
			return;

		var index = amount - 1;
		if (index >= SfxGemsSelect.Length) index = SfxGemsSelect.Length - 1;

		// Played at 0.3 volume, with no duplicate check, so overlapping selections layer.
		playSfx(sfxAnchor, SfxGemsSelect[index], SfxGemsSelect[index].name, false, 0.3f);
	}

	public void PlayGemFalling()
	{
		if (muteSfx)
			return;

		if (sfxAnchor.transform.FindChild(SfxGemsFalling.name) != null) return;
		playSfx(sfxAnchor, SfxGemsFalling, SfxGemsFalling.name);
	}

	public void PlayGemBlow()
	{
		if (muteSfx)
			return;

		// Uses a fixed object name instead of the clip name. Nothing here looks it up, and without
		// a duplicate check every call adds a copy.
		playSfx(sfxAnchor, SfxGemsBlow, "gem_blow");
	}

	public void PlayColumnRowBlow()
	{
		if (muteSfx)
			return;

		playSfx(sfxAnchor, SfxColumnRowBlow, "colunrow_blow");
	}

	public void PlayOwlBlow()
	{
		if (muteSfx)
			return;

		playSfx(sfxAnchor, SfxOwlBlow, "own_blow");
	}

	public void PlaySpark()
	{
		if (muteSfx)
			return;

		playSfx(sfxAnchor, SfxSpark, "spark");
	}

	public void PlayMovesLeft()
	{
		if (muteSfx)
			return;

		playSfx(sfxAnchor, SfxMovesLeft, SfxMovesLeft.name);
	}

	/// <summary>
	/// An id of 0 selects SfxClockTick1 and any other value selects SfxClockTick2. Each clip is
	/// limited to one live instance on its own, so the two ticks can overlap each other.
	/// </summary>
	public void PlayClockTick(int id = 0)
	{
		if (muteSfx)
			return;

		if (id == 0)
		{
			if (sfxAnchor.transform.FindChild(SfxClockTick1.name) != null) return;

			playSfx(sfxAnchor, SfxClockTick1, SfxClockTick1.name);
		}
		else
		{
			if (sfxAnchor.transform.FindChild(SfxClockTick2.name) != null) return;

			playSfx(sfxAnchor, SfxClockTick2, SfxClockTick2.name);
		}
	}

	public void PlaySpecialGem()
	{
		if (muteSfx)
			return;

		playSfx(sfxAnchor, SfxSpecialGem, SfxSpecialGem.name);
	}

	public void PlayRemoveDust()
	{
		if (muteSfx)
			return;

		if (sfxAnchor.transform.FindChild(SfxRemoveDust.name) != null) return;
		playSfx(sfxAnchor, SfxRemoveDust, SfxRemoveDust.name);
	}

	public void PlayRemoveMud()
	{
		if (muteSfx)
			return;

		if (sfxAnchor.transform.FindChild(SfxRemoveMud.name) != null) return;
		playSfx(sfxAnchor, SfxRemoveMud, SfxRemoveMud.name);
	}

	public void PlayNewChapterBurn()
	{
		if (muteSfx)
			return;

		if (sfxAnchor.transform.FindChild(SfxNewChapterBurn.name) != null) return;
		playSfx(sfxAnchor, SfxNewChapterBurn, SfxNewChapterBurn.name);
	}

	public void PlayWinLevel()
	{
		if (muteSfx)
			return;

		playSfx(sfxAnchor, SfxWinLevel, "win_level");
	}

	public void PlayLoseLevel()
	{
		if (muteSfx)
			return;

		playSfx(sfxAnchor, SfxLoseLevel, "lose_level");
	}

	public void PlayCreateSpecial()
	{
		if (muteSfx)
			return;

		playSfx(sfxAnchor, SfxGemCreateSpecial, "create_special");
	}

	public void PlayCalcPoints()
	{
		if (muteSfx)
			return;

		playSfx(sfxAnchor, SfxCalcPoints, "calc_points");
	}

	public void PlayFlareGlassStar()
	{
		if (muteSfx)
			return;

		playSfx(sfxAnchor, SfxFlareGlassStar, "flare_glass_star");
	}

	public void PlayShuffling()
	{
		if (muteSfx)
			return;

		playSfx(sfxAnchor, SfxShuffling, "shuffling");
	}

	public void PlayGemChangeColor()
	{
		if (muteSfx)
			return;

		playSfx(sfxAnchor, SfxGemChangeColor, "gem_change_color");
	}

	public void PlayGemChangePos()
	{
		if (muteSfx)
			return;

		playSfx(sfxAnchor, SfxGemChangePos, "gem_change_pos");
	}

	/// <summary>
	/// Attaches a new VolumeChange that fades the chosen theme to 0 and returns it so the caller
	/// can chain on it. Returns null when the type has no branch or the source is unassigned.
	/// T_GAMEPLAY, T_STORY_HOTEL and T_STORY_DARK_ROOM use their fields with no check, so those
	/// must be assigned. Each call adds another component; none is removed here.
	/// </summary>
	public VolumeChange ThemeSilence(THEME_TYPE type, float speed = 2f)
	{
		if (type == THEME_TYPE.T_MENU)
		{
			if (ThemeMenu)
			{
				return ThemeMenu.transform.gameObject.AddComponent<VolumeChange>().Lunch(false, 0, speed);
			}
		}
		else if (type == THEME_TYPE.T_GAMEPLAY)
		{
			return ThemeGamePlay.transform.gameObject.AddComponent<VolumeChange>().Lunch(false, 0, speed);
		}
		else if (type == THEME_TYPE.T_STORY_HOTEL)
		{
			return ThemeStoryHotel.transform.gameObject.AddComponent<VolumeChange>().Lunch(false, 0, speed);
		}
		else if (type == THEME_TYPE.T_STORY_DARK_ROOM)
		{
			return ThemeStoryRoom.transform.gameObject.AddComponent<VolumeChange>().Lunch(false, 0, speed);
		}
		else if (type == THEME_TYPE.T_STORY_BURZA_TLO)
		{
			if (ThemeStoryBurzaTlo)
			{
				return ThemeStoryBurzaTlo.transform.gameObject.AddComponent<VolumeChange>().Lunch(false, 0, speed);
			}
		}
		else if (type == THEME_TYPE.T_STORY_BURZA_WNETRZE)
		{
			if (ThemeStoryBurzaWnetrze)
			{
				return ThemeStoryBurzaWnetrze.transform.gameObject.AddComponent<VolumeChange>().Lunch(false, 0, speed);
			}
		}
		else if (type == THEME_TYPE.T_STORY_BLUES)
		{
			if (ThemeStoryBlues)
			{
				return ThemeStoryBlues.transform.gameObject.AddComponent<VolumeChange>().Lunch(false, 0, speed);
			}
		}
		else if (type == THEME_TYPE.T_STORY_ULICA)
		{
			if (ThemeStoryUlica)
			{
				return ThemeStoryUlica.transform.gameObject.AddComponent<VolumeChange>().Lunch(false, 0, speed);
			}
		}
		else if (type == THEME_TYPE.T_STORY_GROZA)
		{
			if (ThemeStoryGroza)
			{
				return ThemeStoryGroza.transform.gameObject.AddComponent<VolumeChange>().Lunch(false, 0, speed);
			}
		}
		else if (type == THEME_TYPE.T_STORY_RADIO)
		{
			if (ThemeStoryRadio)
			{
				return ThemeStoryRadio.transform.gameObject.AddComponent<VolumeChange>().Lunch(false, 0, speed);
			}
		}
		else if (type == THEME_TYPE.T_STORY_TAXI)
		{
			if (ThemeStoryTaxi)
			{
				return ThemeStoryTaxi.transform.gameObject.AddComponent<VolumeChange>().Lunch(false, 0, speed);
			}
		}
		else if (type == THEME_TYPE.T_STORY_NAPIECIE)
		{
			if (ThemeStoryNapiecie)
			{
				return ThemeStoryNapiecie.transform.gameObject.AddComponent<VolumeChange>().Lunch(false, 0, speed);
			}
		}
		else if (type == THEME_TYPE.T_STORY_POSCIG)
		{
			if (ThemeStoryPoscig)
			{
				return ThemeStoryPoscig.transform.gameObject.AddComponent<VolumeChange>().Lunch(false, 0, speed);
			}
		}
		else if (type == THEME_TYPE.T_STORY_CHEERFUL)
		{
			if (ThemeStoryCheerful)
			{
				return ThemeStoryCheerful.transform.gameObject.AddComponent<VolumeChange>().Lunch(false, 0, speed);
			}
		}
		else if (type == THEME_TYPE.T_STORY_SAMOLOT)
		{
			if (ThemeStorySamolot)
			{
				return ThemeStorySamolot.transform.gameObject.AddComponent<VolumeChange>().Lunch(false, 0, speed);
			}
		}
		else if (type == THEME_TYPE.T_STORY_NOC)
		{
			if (ThemeStoryNoc)
			{
				return ThemeStoryNoc.transform.gameObject.AddComponent<VolumeChange>().Lunch(false, 0, speed);
			}
		}
		else if (type == THEME_TYPE.T_STORY_SZCZURY)
		{
			if (ThemeStorySzczury)
			{
				return ThemeStorySzczury.transform.gameObject.AddComponent<VolumeChange>().Lunch(false, 0, speed);
			}
		}
		else if (type == THEME_TYPE.T_STORY_CHILLOUT)
		{
			if (ThemeStoryChillout)
			{
				return ThemeStoryChillout.transform.gameObject.AddComponent<VolumeChange>().Lunch(false, 0, speed);
			}
		}
		else if (type == THEME_TYPE.T_STORY_WODA)
		{
			if (ThemeStoryWoda)
			{
				return ThemeStoryWoda.transform.gameObject.AddComponent<VolumeChange>().Lunch(false, 0, speed);
			}
		}
		else if (type == THEME_TYPE.T_STORY_PAROWIEC)
		{
			if (ThemeStoryParowiec)
			{
				return ThemeStoryParowiec.transform.gameObject.AddComponent<VolumeChange>().Lunch(false, 0, speed);
			}
		}
		else if (type == THEME_TYPE.T_STORY_POCIAG)
		{
			if (ThemeStoryPociag)
			{
				return ThemeStoryPociag.transform.gameObject.AddComponent<VolumeChange>().Lunch(false, 0, speed);
			}
		}
		else if (type == THEME_TYPE.T_STORY_KRYPTA)
		{
			if (ThemeStoryKrypta)
			{
				return ThemeStoryKrypta.transform.gameObject.AddComponent<VolumeChange>().Lunch(false, 0, speed);
			}
		}
		// Reached for T_MENU or a checked story type whose AudioSource is unassigned.
		return null;
	}

	/// <summary>
	/// Resets the theme's volume to 0, restarts it with Play, and attaches a VolumeChange that
	/// raises it to a per-theme target, returning that component. Targets are 0.3 for menu, 0.4 for
	/// gameplay and taxi, 0.1 for hotel and blues, 0.15 for noc, and 0.2 for the rest. For example,
	/// T_STORY_NOC starts silent and climbs to 0.15 at the given speed.
	/// </summary>
	public VolumeChange ThemeTurnUp(THEME_TYPE type, float speed = 2)
	{
		if (type == THEME_TYPE.T_MENU)
		{
			// Zeroing before Play makes playback start silent so the ramp is the only thing
			// raising it. ThemeMenu has no null check, so it must be assigned.
			ThemeMenu.volume = 0;
			ThemeMenu.Play();
			return ThemeMenu.transform.gameObject.AddComponent<VolumeChange>().Lunch(true, 0.3f, speed);
		}
		else if (type == THEME_TYPE.T_GAMEPLAY)
		{
			ThemeGamePlay.volume = 0;
			ThemeGamePlay.Play();
			return ThemeGamePlay.transform.gameObject.AddComponent<VolumeChange>().Lunch(true, 0.4f, speed);
		}
		else if (type == THEME_TYPE.T_STORY_HOTEL)
		{
			// Story branches log an error and return null when their source is missing. The log
			// text is fixed per branch and does not always name the field being checked.
			if (ThemeStoryHotel == null)
			{
				Debug.LogError("ThemeStoryHotel == null");
				return null;
			}
			ThemeStoryHotel.volume = 0;
			ThemeStoryHotel.Play();
			return ThemeStoryHotel.transform.gameObject.AddComponent<VolumeChange>().Lunch(true, 0.1f, speed);
		}
		else if (type == THEME_TYPE.T_STORY_DARK_ROOM)
		{
			if (ThemeStoryRoom == null)
			{
				Debug.LogError("ThemeStoryRoom == null");
				return null;
			}
			ThemeStoryRoom.volume = 0;
			ThemeStoryRoom.Play();
			return ThemeStoryRoom.transform.gameObject.AddComponent<VolumeChange>().Lunch(true, 0.2f, speed);
		}
		else if (type == THEME_TYPE.T_STORY_BURZA_TLO)
		{
			if (ThemeStoryBurzaTlo == null)
			{
				Debug.LogError("ThemeStoryBurzaTlo == null");
				return null;
			}
			ThemeStoryBurzaTlo.volume = 0;
			ThemeStoryBurzaTlo.Play();
			return ThemeStoryBurzaTlo.transform.gameObject.AddComponent<VolumeChange>().Lunch(true, 0.2f, speed);
		}
		else if (type == THEME_TYPE.T_STORY_BURZA_WNETRZE)
		{
			if (ThemeStoryBurzaWnetrze == null)
			{
				Debug.LogError("ThemeStoryBurzaTlo == null");
				return null;
			}
			ThemeStoryBurzaWnetrze.volume = 0;
			ThemeStoryBurzaWnetrze.Play();
			return ThemeStoryBurzaWnetrze.transform.gameObject.AddComponent<VolumeChange>().Lunch(true, 0.2f, speed);
		}
		else if (type == THEME_TYPE.T_STORY_BLUES)
		{
			if (ThemeStoryBlues == null)
			{
				Debug.LogError("ThemeStoryBurzaTlo == null");
				return null;
			}
			ThemeStoryBlues.volume = 0;
			ThemeStoryBlues.Play();
			return ThemeStoryBlues.transform.gameObject.AddComponent<VolumeChange>().Lunch(true, 0.1f, speed);
		}
		else if (type == THEME_TYPE.T_STORY_ULICA)
		{
			if (ThemeStoryUlica == null)
			{
				Debug.LogError("ThemeStoryBurzaTlo == null");
				return null;
			}
			ThemeStoryUlica.volume = 0;
			ThemeStoryUlica.Play();
			return ThemeStoryUlica.transform.gameObject.AddComponent<VolumeChange>().Lunch(true, 0.2f, speed);
		}
		else if (type == THEME_TYPE.T_STORY_GROZA)
		{
			if (ThemeStoryGroza == null)
			{
				Debug.LogError("ThemeStoryGroza == null");
				return null;
			}
			ThemeStoryGroza.volume = 0;
			ThemeStoryGroza.Play();
			return ThemeStoryGroza.transform.gameObject.AddComponent<VolumeChange>().Lunch(true, 0.2f, speed);
		}
		else if (type == THEME_TYPE.T_STORY_RADIO)
		{
			if (ThemeStoryRadio == null)
			{
				Debug.LogError("ThemeStoryGroza == null");
				return null;
			}
			ThemeStoryRadio.volume = 0;
			ThemeStoryRadio.Play();
			return ThemeStoryRadio.transform.gameObject.AddComponent<VolumeChange>().Lunch(true, 0.2f, speed);
		}
		else if (type == THEME_TYPE.T_STORY_TAXI)
		{
			if (ThemeStoryTaxi == null)
			{
				Debug.LogError("ThemeStoryGroza == null");
				return null;
			}
			ThemeStoryTaxi.volume = 0;
			ThemeStoryTaxi.Play();
			return ThemeStoryTaxi.transform.gameObject.AddComponent<VolumeChange>().Lunch(true, 0.4f, speed);
		}
		else if (type == THEME_TYPE.T_STORY_NAPIECIE)
		{
			if (ThemeStoryNapiecie == null)
			{
				Debug.LogError("ThemeStoryGroza == null");
				return null;
			}
			ThemeStoryNapiecie.volume = 0;
			ThemeStoryNapiecie.Play();
			return ThemeStoryNapiecie.transform.gameObject.AddComponent<VolumeChange>().Lunch(true, 0.2f, speed);
		}
		else if (type == THEME_TYPE.T_STORY_POSCIG)
		{
			if (ThemeStoryPoscig == null)
			{
				Debug.LogError("ThemeStoryGroza == null");
				return null;
			}
			ThemeStoryPoscig.volume = 0;
			ThemeStoryPoscig.Play();
			return ThemeStoryPoscig.transform.gameObject.AddComponent<VolumeChange>().Lunch(true, 0.2f, speed);
		}
		else if (type == THEME_TYPE.T_STORY_CHEERFUL)
		{
			if (ThemeStoryCheerful == null)
			{
				Debug.LogError("ThemeStoryGroza == null");
				return null;
			}
			ThemeStoryCheerful.volume = 0;
			ThemeStoryCheerful.Play();
			return ThemeStoryCheerful.transform.gameObject.AddComponent<VolumeChange>().Lunch(true, 0.2f, speed);
		}
		else if (type == THEME_TYPE.T_STORY_SAMOLOT)
		{
			if (ThemeStorySamolot == null)
			{
				Debug.LogError("ThemeStoryGroza == null");
				return null;
			}
			ThemeStorySamolot.volume = 0;
			ThemeStorySamolot.Play();
			return ThemeStorySamolot.transform.gameObject.AddComponent<VolumeChange>().Lunch(true, 0.2f, speed);
		}
		else if (type == THEME_TYPE.T_STORY_NOC)
		{
			if (ThemeStoryNoc == null)
			{
				Debug.LogError("ThemeStoryGroza == null");
				return null;
			}
			ThemeStoryNoc.volume = 0;
			ThemeStoryNoc.Play();
			return ThemeStoryNoc.transform.gameObject.AddComponent<VolumeChange>().Lunch(true, 0.15f, speed);
		}
		else if (type == THEME_TYPE.T_STORY_SZCZURY)
		{
			if (ThemeStorySzczury == null)
			{
				Debug.LogError("ThemeStoryGroza == null");
				return null;
			}
			ThemeStorySzczury.volume = 0;
			ThemeStorySzczury.Play();
			return ThemeStorySzczury.transform.gameObject.AddComponent<VolumeChange>().Lunch(true, 0.2f, speed);
		}
		else if (type == THEME_TYPE.T_STORY_CHILLOUT)
		{
			if (ThemeStoryChillout == null)
			{
				Debug.LogError("ThemeStoryGroza == null");
				return null;
			}
			ThemeStoryChillout.volume = 0;
			ThemeStoryChillout.Play();
			return ThemeStoryChillout.transform.gameObject.AddComponent<VolumeChange>().Lunch(true, 0.2f, speed);
		}
		else if (type == THEME_TYPE.T_STORY_WODA)
		{
			if (ThemeStoryWoda == null)
			{
				Debug.LogError("ThemeStoryGroza == null");
				return null;
			}
			ThemeStoryWoda.volume = 0;
			ThemeStoryWoda.Play();
			return ThemeStoryWoda.transform.gameObject.AddComponent<VolumeChange>().Lunch(true, 0.2f, speed);
		}
		else if (type == THEME_TYPE.T_STORY_PAROWIEC)
		{
			if (ThemeStoryParowiec == null)
			{
				Debug.LogError("ThemeStoryGroza == null");
				return null;
			}
			ThemeStoryParowiec.volume = 0;
			ThemeStoryParowiec.Play();
			return ThemeStoryParowiec.transform.gameObject.AddComponent<VolumeChange>().Lunch(true, 0.2f, speed);
		}
		else if (type == THEME_TYPE.T_STORY_POCIAG)
		{
			if (ThemeStoryPociag == null)
			{
				Debug.LogError("ThemeStoryGroza == null");
				return null;
			}
			ThemeStoryPociag.volume = 0;
			ThemeStoryPociag.Play();
			return ThemeStoryPociag.transform.gameObject.AddComponent<VolumeChange>().Lunch(true, 0.2f, speed);
		}
		else if (type == THEME_TYPE.T_STORY_KRYPTA)
		{
			if (ThemeStoryKrypta == null)
			{
				Debug.LogError("ThemeStoryGroza == null");
				return null;
			}
			ThemeStoryKrypta.volume = 0;
			ThemeStoryKrypta.Play();
			return ThemeStoryKrypta.transform.gameObject.AddComponent<VolumeChange>().Lunch(true, 0.2f, speed);
		}
		return null;
	}

	/// <summary>
	/// Removes at most one entry per frame. It takes the first entry whose object is already
	/// destroyed, or the first whose source has stopped, which it also destroys. The break avoids
	/// continuing with indices shifted by RemoveAt, so ten finished sounds take ten frames to
	/// clear.
	/// </summary>
	void Update()
	{
		for (int i = 0; i < allSfxObj.Count; i++)
		{
			// Unity's null comparison is true for objects destroyed elsewhere, such as by
			// StopStarUpdate.
			if (allSfxObj[i] == null)
			{
				allSfxObj.RemoveAt(i);
				break;
			}
			// playSfx always adds an AudioSource, so GetComponent finds one on these objects. A
			// muted source that is still running reports isPlaying and stays.
			if (allSfxObj[i].GetComponent<AudioSource>().isPlaying == false)
			{
				Destroy(allSfxObj[i]);
				allSfxObj.RemoveAt(i);
				break;
			}
		}
	}
}
