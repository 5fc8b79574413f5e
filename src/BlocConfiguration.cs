/*
 * Asset holding the block types and the two block prefabs; BlocBehaviour reads blocTypes by its
 * id, so each entry's id must match its list position.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "BlocConfiguration", menuName = "BreakOut/BlocConfiguration")]
public class BlocConfiguration : ScriptableObject
{
   [System.Serializable]
   public class BlocType
    {
        public int id;
        public int points;
        public Color color;
        public int resistance;
       
    }

   public List<BlocType> blocTypes;
   
   public GameObject prefab;
   public GameObject prefabBlocNoir;
}
