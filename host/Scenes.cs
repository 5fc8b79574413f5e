/*
 * Builds each scene in code as trees of objects with their components and wired fields, and
 * registers the builders in Engine.scenes under their scene numbers. Engine runs a builder when
 * that load comes due, with building set so that SetActive wakes nothing, and then wakes all new
 * objects. Each scene is put together from the helpers Objet, Texte, Bouton and Son, which place
 * an object at a local position under an optional parent. Jeu also makes two block prefabs through
 * Bloc, which takes them out of the scene, and links the experience events to the manager's pause
 * methods. Register must run before the first load, since a number with no builder throws a
 * KeyNotFoundException in Engine.Frame.
 */
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, built as the editor's scene files would hold them: objects, components and
/// the values of their fields. Engine runs a builder when the scripts load its number.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The number after the game's scenes 0 to 3; Host loads it at start when given --dropdown.
    /// </summary>
    public const int DropdownSample = 4;

    /// <summary>Option: the game scene's ball with BallBehaviour in place of BallBehaviour3.</summary>
    public static bool balleTranslate;

    /// <summary>
    /// These keys are the numbers that scripts pass to SceneManager.LoadScene. Host loads 0 first.
    /// </summary>
    public static void Register()
    {
        Engine.scenes[0] = Menu;
        Engine.scenes[1] = Jeu;
        Engine.scenes[2] = GameOver;
        Engine.scenes[3] = Victoire;
        Engine.scenes[DropdownSample] = Dropdown;
    }

    static void Menu()
    {
        Objet("niveauVariable").AddComponent<niveauVariable>();
        Objet("XPVariables").AddComponent<XPVariables>();
        // The behaviour is created before the buttons because Bouton takes its methods as
        // listeners. The method name, such as buttonPlay, is what the click command looks for.
        buttonBehaviour boutons = Objet("buttonBehaviour").AddComponent<buttonBehaviour>();
        Objet("menuPrincipal").AddComponent<menuPrincipalBehaviour>().highScoreText = Texte("highScoreText", 0, 2);
        GameObject boutonPlay = Bouton("boutonPlay", 0, 0, boutons.buttonPlay);
        boutonPlay.AddComponent<boutonAnim>().boutonPlay = boutonPlay;
        Bouton("boutonQuit", 0, -1.5f, boutons.buttonQuit);
    }

    static void Jeu()
    {
        // Tagged MainCamera so that Camera.main finds it; BallBehaviour3 is also given it
        // directly.
        Camera cam = Objet("Main Camera", tag: "MainCamera").AddComponent<Camera>();
        gameManager manager = Objet("gameManager").AddComponent<gameManager>();
        manager.panelOverlay = Objet("panelOverlay");
        manager.scoreText = Texte("scoreText", -6, 4);
        manager.highScoreText = Texte("highScoreText", -6, 3.5f);
        manager.XPActuText = Texte("XPActuText", 6, 4);
        manager.XPMaxText = Texte("XPMaxText", 7, 4);
        manager.vieText = Texte("vieText", -6, 3);
        manager.niveauText = Texte("niveauText", -6, 2.5f);
        buttonBehaviour boutons = Objet("buttonBehaviour").AddComponent<buttonBehaviour>();
        Bouton("boutonPause", 7, -4, boutons.buttonPause);

        // Four block types with ids 0 to 3, whose points go from 1 to 4 and resistance from 2 to
        // 5.
        var config = new BlocConfiguration
        {
            blocTypes = new List<BlocConfiguration.BlocType>
            {
                new BlocConfiguration.BlocType { id = 0, points = 1, resistance = 2, color = new Color(1, 0.5f, 0.8f) },
                new BlocConfiguration.BlocType { id = 1, points = 2, resistance = 3, color = new Color(0, 0.8f, 0) },
                new BlocConfiguration.BlocType { id = 2, points = 3, resistance = 4, color = new Color(1, 0.9f, 0) },
                new BlocConfiguration.BlocType { id = 3, points = 4, resistance = 5, color = new Color(1, 0.5f, 0) },
            },
        };
        // Built after the configuration because BlocBehaviour stores it. The black block gets
        // null, so it has no BlocBehaviour, no tag and a black sprite.
        config.prefab = Bloc(config, "bloc");
        config.prefabBlocNoir = Bloc(null, "blocNoir");
        GenerationBloc generation = Objet("GenerationBloc").AddComponent<GenerationBloc>();
        generation.blocConfig = config;
        generation.blocNoir = config.prefabBlocNoir;
        generation.espaceEntreBloc = 0.05f;

        // The hint text is handed to whichever ball behaviour is chosen below.
        GameObject barreSpaceTitle = Texte("barreSpaceTitle", 0, -2, "Espace pour lancer la balle").gameObject;
        GameObject balle = Objet("balle", tag: "ball");
        balle.AddComponent<BoxCollider2D>();
        SpriteRenderer sprite = balle.AddComponent<SpriteRenderer>();
        // With the option, the ball gets BallBehaviour and only the hint text: no Rigidbody2D,
        // trail or sounds. In that case show prints no ball velocity.
        if (balleTranslate)
        {
            balle.AddComponent<BallBehaviour>().barreSpaceTitle = barreSpaceTitle;
        }
        else
        {
            BallBehaviour3 balle3 = balle.AddComponent<BallBehaviour3>();
            balle3.rb = balle.AddComponent<Rigidbody2D>();
            balle3.sr = sprite;
            balle3.tr = balle.AddComponent<TrailRenderer>();
            balle3.forceInitiale = 250;
            // Each sound is a child object of the ball. Its name is what show lists when it is
            // played.
            balle3.bruitRebondPlayer = Son("bruitRebondPlayer", balle);
            balle3.bruitRebond = Son("bruitRebond", balle);
            balle3.bruitGameOver = Son("bruitGameOver", balle);
            balle3.barreSpaceTitle = barreSpaceTitle;
            balle3.cam = cam;
        }
        GameObject player = Objet("player", 0, -4, "player");
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>();
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<PlayerBehaviour>();
        // Left, right and top borders, each with a collider and a tag equal to its name, so "hit
        // bordGauche" finds it. No bottom border is built.
        Objet("bordGauche", -3.7f, 0, "bordGauche").AddComponent<BoxCollider2D>();
        Objet("bordDroite", 3.7f, 0, "bordDroite").AddComponent<BoxCollider2D>();
        Objet("bordHaut", 0, 5, "bordHaut").AddComponent<BoxCollider2D>();

        // The experience panel carries both menuExp and buttonExp, and every card and background
        // wired below lies under it.
        expBehaviour exp = Objet("expBehaviour").AddComponent<expBehaviour>();
        exp.bruitXP = Son("bruitXP", exp.gameObject);
        exp.slider = Objet("sliderXP", 0, 4.6f).AddComponent<Slider>();
        exp.panelExp = Objet("panelExp");
        menuExp menu = exp.panelExp.AddComponent<menuExp>();
        buttonExp cartes = exp.panelExp.AddComponent<buttonExp>();
        (menu.carte1, menu.fond1) = Carte(1, exp.panelExp, cartes.Carte1, menu.AnimCarte1);
        (menu.carte2, menu.fond2) = Carte(2, exp.panelExp, cartes.Carte2, menu.AnimCarte2);
        (menu.carte3, menu.fond3) = Carte(3, exp.panelExp, cartes.Carte3, menu.AnimCarte3);
        // Listeners run in the order they were added: the menu is shown before the manager pauses,
        // and hidden before the pause ends.
        exp.expEvent = new UnityEvent();
        exp.expEvent.AddListener(exp.AfficherMenuExp);
        exp.expEvent.AddListener(manager.MettrePauseExp);
        exp.expEventTermine = new UnityEvent();
        exp.expEventTermine.AddListener(exp.CacherMenuExp);
        exp.expEventTermine.AddListener(manager.ArreterPauseExp);

        GameObject panelPause = Objet("panelPause");
        Texte("titre", 0, 0, "Pause", panelPause.transform);
        Objet("pauseBehaviour").AddComponent<pauseBehaviour>().panel = panelPause;
        Texte("statTaillePlayer", 6, -2);
        Texte("statDegatBall", 6, -2.5f);
        Texte("statNombreCapaFeu", 6, -3);
    }

    static void GameOver()
    {
        // Game over and victory share Resultats; only the third text's name changes, to fill
        // niveauMaxText or niveauText.
        gameOverBehaviour fin = Objet("gameOver").AddComponent<gameOverBehaviour>();
        (fin.scoreText, fin.highScoreText, fin.niveauMaxText) = Resultats("niveauMaxText");
    }

    static void Victoire()
    {
        victoryBehaviour victoire = Objet("victory").AddComponent<victoryBehaviour>();
        (victoire.scoreText, victoire.highScoreText, victoire.niveauText) = Resultats("niveauText");
    }

    static void Dropdown()
    {
        DropdownSample sample = Objet("DropdownSample").AddComponent<DropdownSample>();
        TMP_Dropdown sansPlaceholder = Objet("dropdownWithoutPlaceholder", -2, 0).AddComponent<TMP_Dropdown>();
        TMP_Dropdown avecPlaceholder = Objet("dropdownWithPlaceholder", 2, 0).AddComponent<TMP_Dropdown>();
        // The dropdown with a placeholder starts at -1, the other at 0.
        avecPlaceholder.value = -1;
        // DropdownSample keeps these fields private, so Champ sets them by name through
        // reflection. A misspelt name makes GetField return null, and the call then throws a
        // NullReferenceException.
        Champ(sample, "text", Texte("text", 0, 2));
        Champ(sample, "dropdownWithoutPlaceholder", sansPlaceholder);
        Champ(sample, "dropdownWithPlaceholder", avecPlaceholder);
        // The listener's method name is OnButtonClick, so "click OnButtonClick" presses this
        // button.
        Bouton("bouton", 0, -2, sample.OnButtonClick);
    }

    /// <summary>The block prefab (tagged blocParent, with BlocBehaviour) or, with no configuration, the black one.</summary>
    static GameObject Bloc(BlocConfiguration config, string nom)
    {
        // Only the configured block is tagged blocParent; the black one stays Untagged.
        GameObject racine = Objet(nom, tag: config == null ? "Untagged" : "blocParent");
        SpriteRenderer sprite = racine.AddComponent<SpriteRenderer>();
        // Four side colliders as children, each tagged with its name: bottom and top at y ±0.1,
        // right and left at x ±0.35. BlocBehaviour gets them as arrayGO, and Instantiate points
        // that array at the clone's own sides.
        GameObject[] cotes =
        {
            Cote("collBas", 0, -0.1f, racine), Cote("collHaut", 0, 0.1f, racine),
            Cote("collDroite", 0.35f, 0, racine), Cote("collGauche", -0.35f, 0, racine),
        };
        if (config == null)
        {
            sprite.color = new Color(0, 0, 0);
        }
        else
        {
            BlocBehaviour bloc = racine.AddComponent<BlocBehaviour>();
            bloc.blocConfig = config;
            bloc.SpriRender = sprite;
            bloc.parents = racine;
            bloc.arrayGO = cotes;
            // The resistance text is a child at the block's centre and stays empty until a script
            // sets it.
            bloc.numeroResistancetext = Texte("resistance", 0, 0, "", racine.transform);
        }
        // Taking the tree out of Engine.objects means the prefab is never woken, updated or found
        // by a search; scripts get live copies through Instantiate.
        return Engine.Prefab(racine);
    }

    static GameObject Cote(string tag, float x, float y, GameObject bloc)
    {
        GameObject cote = Objet(tag, x, y, tag, bloc.transform);
        cote.AddComponent<BoxCollider2D>();
        return cote;
    }

    static (GameObject, Image) Carte(int numero, GameObject panel, UnityAction choisir, UnityAction reveler)
    {
        // Cards sit at x = 3 * numero - 6: card 1 at -3, card 2 at 0, card 3 at 3.
        GameObject carte = Bouton("carte" + numero, 3 * numero - 6, 0, choisir, panel.transform);
        // The background is a second button, placed at its card's centre, that also gets an Image,
        // which is returned for the menu to use.
        return (carte, Bouton("fond" + numero, 0, 0, reveler, carte.transform).AddComponent<Image>());
    }

    /// <summary>The texts of the game over and victory scenes, and their button back to the menu.</summary>
    static (TextMeshProUGUI, TextMeshProUGUI, TextMeshProUGUI) Resultats(string niveau)
    {
        // Tuple parts are evaluated left to right, so the objects are created in this order: score
        // at y 1, high score at 0, level at -1.
        var textes = (Texte("scoreText", 0, 1), Texte("highScoreText", 0, 0), Texte(niveau, 0, -1));
        buttonBehaviour boutons = Objet("buttonBehaviour").AddComponent<buttonBehaviour>();
        Bouton("boutonMenuPrincipal", 0, -3, boutons.buttonMenuPrincipal);
        return textes;
    }

    static GameObject Objet(string nom, float x = 0, float y = 0, string tag = "Untagged", Transform parent = null)
    {
        var objet = new GameObject(nom) { tag = tag };
        // The parent is set before localPosition, so x and y are relative to the parent and
        // position becomes the parent's position plus this offset.
        objet.transform.parent = parent;
        objet.transform.localPosition = new Vector3(x, y, 0);
        return objet;
    }

    static TextMeshProUGUI Texte(string nom, float x, float y, string texte = "", Transform parent = null)
    {
        TextMeshProUGUI t = Objet(nom, x, y, parent: parent).AddComponent<TextMeshProUGUI>();
        t.text = texte;
        return t;
    }

    static GameObject Bouton(string nom, float x, float y, UnityAction clic, Transform parent = null)
    {
        GameObject bouton = Objet(nom, x, y, parent: parent);
        bouton.AddComponent<Button>().onClick.AddListener(clic);
        return bouton;
    }

    /// <summary>
    /// The AudioSource sits on its own child object, named nom, under the given parent.
    /// </summary>
    static AudioSource Son(string nom, GameObject parent) => Objet(nom, parent: parent.transform).AddComponent<AudioSource>();

    /// <summary>A private [SerializeField] field, as the scene file fills it.</summary>
    static void Champ(object cible, string nom, object valeur) =>
        cible.GetType().GetField(nom, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(cible, valeur);
}
