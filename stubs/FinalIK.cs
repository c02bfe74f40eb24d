// Stand-in for FinalIK (written from this game's callers; not the library). No IK solving.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class FullBodyBipedIK : MonoBehaviour
    {
        public FullBodyBipedSolver solver = new FullBodyBipedSolver();
    }

    public class FullBodyBipedSolver
    {
        public Effector leftHandEffector = new Effector();
        public Effector rightHandEffector = new Effector();
    }

    public class Effector
    {
        public float positionWeight;
    }
}
