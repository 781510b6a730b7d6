/*
 * Component that only holds a list of MaterialItem entries, empty at first.
 */
using System.Collections.Generic;
using UnityEngine;
namespace MalbersAnimations
{
    public class MaterialChanger : MonoBehaviour
    {
        public List<MaterialItem> materialList = new List<MaterialItem>();

       
    }
}
