/*
 * A Unity component whose Start and Update callbacks run no code.
 */
namespace DralaTix.Game.LogicStep
{
    using UnityEngine;
    
    public class AnswerItem : MonoBehaviour
    {
        private void Start()
        {
        }

        private void Update()
        {
        }
    }
}
