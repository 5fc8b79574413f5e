/*
 * Builds the brick grid for the level in niveauVariable, counts the placed block parents, then
 * watches that count to end the level. BlocBehaviour lowers the count once per broken block.
 * Levels 1 and 2 place 4 rows of 8, with black-prefab blocks in parts of row 0, and level 3 places
 * 8 rows of 14 using four block types. Every normal block gets its type id right after
 * Instantiate, so its config lookup reads the right entry. Clearing level 1 or 2 moves on to the
 * next level, and clearing level 3 leads to the final win scene.
 */
using TMPro;
using UnityEngine;

public class GenerationBloc : MonoBehaviour
{
    /// <summary>
    /// Set in Start rather than Awake; BlocBehaviour only reaches it when a block breaks, which is
    /// after this has run.
    /// </summary>
    public static GenerationBloc Instance;

    public BlocConfiguration blocConfig;

    /// <summary>
    /// Cell pitch: block size plus espaceEntreBloc, reassigned while the loops run.
    /// </summary>
    float tailleX;
    float tailleY;
    public float espaceEntreBloc;

    public  GameObject blocNoir;

    /// <summary>
    /// Number of objects tagged blocParent after generation; DestroyBloc decrements it and Update
    /// ends the level at zero or below.
    /// </summary>
    public int compteurBloc;

    /// <summary>
    /// Lets Update check for a win only after a layout has been built.
    /// </summary>
    public bool genere;

    private void Start()
    {
        Instance = this;

        genere = false ;

        // Any niveau other than 1 or 2 builds the level-3 layout.
        if(niveauVariable.Instance.niveau == 1)
        {
            GenerationNiveau1();
            genere = true;
        }
        else if(niveauVariable.Instance.niveau == 2)
        {
            GenerationNiveau2();
            genere = true;
        }
        else
        {
            GenerationNiveau3();
            genere = true;
        }

    }
    /// <summary>
    /// Row 0 holds black blocks only at columns 0 and 7, and rows 1 to 3 hold eight type-0 blocks
    /// each, 26 instances in all.
    /// </summary>
    public void GenerationNiveau1()
    {
        espaceEntreBloc = 0.1f;

        for (int ligne = 0; ligne < 4; ligne++)
        {
            for (int colonne = 0; colonne < 8; colonne++)
            {
                if (ligne == 0)
                {
                    // Row 0 pitch is 0.85 by 0.3, so column 7 lands at x = 7 × 0.85 − 3 = 2.95, y
                    // = 2.
                    tailleX = 0.75f;
                    tailleY = 0.2f;
                    tailleX = tailleX + espaceEntreBloc;
                    tailleY = tailleY + espaceEntreBloc;

                    if(colonne == 0 || colonne == 7)
                    {
                        GameObject bloNoir = Instantiate(blocConfig.prefabBlocNoir, new Vector3(colonne * tailleX - 3f, ligne * tailleY + 2f, 0f), new Quaternion(0f, 0f, 0f, 0f));
                        bloNoir.transform.localScale = new Vector3(1.5f, 1f, 0f);

                    }

                }
                else
                {
                    // Rows 1 to 3 use a pitch of 0.9 by 0.6: x runs from −3.15 to 7 × 0.9 − 3.15 =
                    // 3.15, and row 3 sits at y = 3 × 0.6 + 2 = 3.8.
                    tailleX = 0.8f;
                    tailleY = 0.5f;
                    tailleX = tailleX + espaceEntreBloc;
                    tailleY = tailleY + espaceEntreBloc;

                    // GetComponentInChildren finds the BlocBehaviour whether it sits on the prefab
                    // root or on a child.
                    GameObject bloDuRose = Instantiate(blocConfig.prefab, new Vector3(colonne * tailleX - 3.15f, ligne * tailleY + 2f, 0f), new Quaternion(0f, 0f, 0f, 0f));
                    //les blocs id 0 pour le blcools 1 ce sont les blocs normaux
                    bloDuRose.GetComponentInChildren<BlocBehaviour>().id = blocConfig.blocTypes[0].id;
                    bloDuRose.transform.localScale = new Vector3(1.5f, 1f, 0f);



                }

                
            }
        }

        // This counts every scene object tagged blocParent, not the loop iterations, so which
        // prefabs carry that tag decides what must be broken to win.
        compteurBloc = GameObject.FindGameObjectsWithTag("blocParent").Length;

    }

    /// <summary>
    /// Row 0 has black blocks at columns 0, 3, 4 and 7 with type-0 blocks between them, row 1 is
    /// all type 0, and rows 2 and 3 are type 1, with a gap of 0.4.
    /// </summary>
    public void GenerationNiveau2()
    {
        espaceEntreBloc = 0.4f;

        for (int ligne = 0; ligne < 4; ligne++)
        {
            for (int colonne = 0; colonne < 8; colonne++)
            {
                // Each placement uses the tailleX and tailleY already held; they are reassigned
                // only after a row-0 or row-1 block is placed, to 0.85 by 0.6.
                if(ligne < 2)
                {
                    if(ligne == 0)
                    {
                        if(colonne == 0 || colonne == 3 || colonne == 4 || colonne == 7)
                        {
                            GameObject bloNoir = Instantiate(blocConfig.prefabBlocNoir, new Vector3(colonne * tailleX - 3f, ligne * tailleY + 2f, 0f), new Quaternion(0f, 0f, 0f, 0f));
                            bloNoir.transform.localScale = new Vector3(1.5f, 1f, 0f);
                        }
                        else
                        {
                            GameObject bloDuRose = Instantiate(blocConfig.prefab, new Vector3(colonne * tailleX - 3f, ligne * tailleY + 2f, 0f), new Quaternion(0f, 0f, 0f, 0f));
                            bloDuRose.transform.localScale = new Vector3(1.5f, 1f, 0f);
                            bloDuRose.GetComponentInChildren<BlocBehaviour>().id = blocConfig.blocTypes[0].id;
                        }
                        tailleX = 0.45f;
                        tailleY = 0.2f;
                        tailleX = tailleX + espaceEntreBloc;
                        tailleY = tailleY + espaceEntreBloc;
                    }
                    else
                    {
                        GameObject bloDuRose = Instantiate(blocConfig.prefab, new Vector3(colonne * tailleX - 3f, ligne * tailleY + 2f, 0f), new Quaternion(0f, 0f, 0f, 0f));
                        bloDuRose.transform.localScale = new Vector3(1.5f, 1f, 0f);
                        bloDuRose.GetComponentInChildren<BlocBehaviour>().id = blocConfig.blocTypes[0].id;
                        tailleX = 0.45f;
                        tailleY = 0.2f;
                        tailleX = tailleX + espaceEntreBloc;
                        tailleY = tailleY + espaceEntreBloc;
                    }
                   
                }
                else if (ligne >= 2 && ligne < 4)
                {
                    // Rows 2 and 3 reuse the last pitch, so row 3, column 7 sits at x = 7 × 0.85 −
                    // 3 = 2.95, y = 3 × 0.6 + 2 = 3.8.
                    GameObject bloNormal = Instantiate(blocConfig.prefab, new Vector3(colonne * tailleX - 3f, ligne * tailleY + 2f, 0f), new Quaternion(0f, 0f, 0f, 0f));
                    bloNormal.transform.localScale = new Vector3(1.5f, 1f, 0f);
                    bloNormal.GetComponentInChildren<BlocBehaviour>().id = blocConfig.blocTypes[1].id;
                }

            }
        }

        compteurBloc = GameObject.FindGameObjectsWithTag("blocParent").Length;


    }

    /// <summary>
    /// Eight rows of 14, two rows per type, from type 0 at the bottom to type 3 at the top, so
    /// blocTypes needs at least four entries; no black blocks are placed and no scale is changed.
    /// </summary>
    public void GenerationNiveau3()
    {
        
        for (int ligne = 0; ligne < 8; ligne++)
        {
            for (int colonne = 0; colonne < 14; colonne++)
            {
                if (ligne < 2)
                {
                    GameObject bloDuRose = Instantiate(blocConfig.prefab, new Vector3(colonne * tailleX - 3.25f, ligne * tailleY + 2f, 0f), new Quaternion(0f, 0f, 0f, 0f));
                    bloDuRose.GetComponentInChildren<BlocBehaviour>().id = blocConfig.blocTypes[0].id;


                    // Pitch is 0.45 + espaceEntreBloc by 0.2 + espaceEntreBloc, using whatever gap
                    // the field holds, since this method never sets it; with 0.1, column 13 lands
                    // at x = 13 × 0.55 − 3.25 = 3.9.
                    tailleX = 0.45f;
                    tailleY = 0.2f;
                    tailleX = tailleX + espaceEntreBloc;
                    tailleY = tailleY + espaceEntreBloc;


                }
                else if (ligne >= 2 && ligne < 4)
                {
                    // Rows 2 to 7 reuse the pitch set while rows 0 and 1 were built.
                    GameObject bloVert = Instantiate(blocConfig.prefab, new Vector3(colonne * tailleX - 3.25f, ligne * tailleY + 2f, 0f), new Quaternion(0f, 0f, 0f, 0f));
                    bloVert.GetComponentInChildren<BlocBehaviour>().id = blocConfig.blocTypes[1].id;
                }
                else if (ligne >= 4 && ligne < 6)
                {
                    GameObject bloJaune = Instantiate(blocConfig.prefab, new Vector3(colonne * tailleX - 3.25f, ligne * tailleY + 2f, 0f), new Quaternion(0f, 0f, 0f, 0f));
                    bloJaune.GetComponentInChildren<BlocBehaviour>().id = blocConfig.blocTypes[2].id;
                }
                else if (ligne >= 6 && ligne < 8)
                {
                    GameObject bloOrange = Instantiate(blocConfig.prefab, new Vector3(colonne * tailleX - 3.25f, ligne * tailleY + 2f, 0f), new Quaternion(0f, 0f, 0f, 0f));
                    bloOrange.GetComponentInChildren<BlocBehaviour>().id = blocConfig.blocTypes[3].id;
                }

            }
        }

        compteurBloc = GameObject.FindGameObjectsWithTag("blocParent").Length;

    }

    /// <summary>
    /// Polls the counter every frame: levels 1 and 2 call Win, which raises niveau and reloads this
    /// scene, while level 3 calls WinFinal.
    /// </summary>
    public void Update()
    {
        if(genere == true)
        {
            if (niveauVariable.Instance.niveau == 1)
            {
                if (compteurBloc <= 0)
                {
                    gameManager.Instance.Win();
                }

            }
            else if (niveauVariable.Instance.niveau == 2)
            {
                if (compteurBloc <= 0)
                {
                    gameManager.Instance.Win();

                }
            }
            else if (niveauVariable.Instance.niveau == 3)
            {
                if (compteurBloc <= 0)
                {

                    gameManager.Instance.WinFinal();

                }
            }
        }
        

    }



}
