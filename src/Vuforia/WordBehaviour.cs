/*
 * Concrete component for Vuforia word targets; every member comes from WordAbstractBehaviour.
 */
using UnityEngine;

namespace Vuforia
{
    public class WordBehaviour : WordAbstractBehaviour
    {
       
    }
}
