/*
 * Applies a list of Inspector-configured Animator parameters once in Start, but only when atStart
 * is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimatorParametersSetter : MonoBehaviour
{
    [System.Serializable]
    public class Parameter
    {
        /// <summary>
        /// Only the value field that matches the chosen type is used; the other two are ignored.
        /// </summary>
        public enum Type
        {
            Int,
            Float,
            Bool,
        }

        public string key;
        public Type type;
        public int intValue;
        public float floatValue;
        public bool boolValue;

        public void Apply(Animator animator)
        {
            switch (type)
            {
                case Type.Int:
                    animator.SetInteger(key, intValue);
                    break;

                case Type.Float:
                    animator.SetFloat(key, floatValue);
                    break;

                case Type.Bool:
                    animator.SetBool(key, boolValue);
                    break;
            }
        }
    }


    [SerializeField] Animator animator;

    [SerializeField] List<Parameter> parameters;

    [SerializeField] private bool atStart;

    private void Start()
    {
        if(atStart)
            ApplyParameters();
    }

    /// <summary>
    /// Applies the parameters in list order, so a key listed twice ends with its last value.
    /// </summary>
    private void ApplyParameters()
    {
        for (int i = 0; i < parameters.Count; ++i)
        {
            parameters[i].Apply(animator);
        }
    }
}
