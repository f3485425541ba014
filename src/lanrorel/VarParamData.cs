/*
 * Keeps named values of mixed types in one dictionary, so a Color, Vector4, float or int can be
 * stored and read back by key. Each setter overwrites an existing key or adds a new one. Each
 * getter returns a default (black, a zero vector, or 0) when the key is missing. All types share
 * one set of keys, so a float set under a color's name replaces that color.
 */
using System;
using System.Collections.Generic;

namespace lanrorel
{
    public class VarParamData
    {
        #region 可自定义容器

        private Dictionary<string, object> varMap = new Dictionary<string, object>();

        #endregion

        #region Color

        /// <summary>
        /// 设置容器宬Color类形 注：也可用于Vector4
        /// </summary>
        public void SetColor(string propertyName, UnityEngine.Color color)
        {
            if (varMap.ContainsKey(propertyName))
            {
                varMap[propertyName] = color;
            }
            else
            {
                varMap.Add(propertyName, color);
            }
        }

        public UnityEngine.Color GetColor(string propertyName)
        {
            // If the key holds a boxed value that is not a Color, such as a Vector4, this unboxing
            // cast throws InvalidCastException.
            if (varMap.ContainsKey(propertyName))
                return (UnityEngine.Color)varMap[propertyName];
            return UnityEngine.Color.black;
        }

        #endregion

        #region Vector
        /// <summary>
        /// 设置容器宬Vector4类形
        /// </summary>
        public void SetVector(string propertyName, UnityEngine.Vector4 vector)
        {
            if (varMap.ContainsKey(propertyName))
            {
                varMap[propertyName] = vector;
            }
            else
            {
                varMap.Add(propertyName, vector);
            }
        }

        /// <summary>
        /// The stored Vector4 is returned as a Color through Unity's implicit conversion, which
        /// maps x, y, z and w to r, g, b and a. A missing key therefore yields Color(0, 0, 0, 0).
        /// </summary>
        public UnityEngine.Color GetVector(string propertyName)
        {
            if (varMap.ContainsKey(propertyName))
                return (UnityEngine.Vector4)varMap[propertyName];
            return UnityEngine.Vector4.zero;
        }
        #endregion

        #region Float

        public void SetFloat(string propertyName, float value)
        {
            if (varMap.ContainsKey(propertyName))
            {
                varMap[propertyName] = value;
            }
            else
            {
                varMap.Add(propertyName, value);
            }
        }

        public float GetFloat(string propertyName)
        {
            // Convert.ToSingle accepts any IConvertible, so an int stored under the key reads back
            // as a float. A Color stored there throws instead.
            if (varMap.ContainsKey(propertyName))
                return Convert.ToSingle(varMap[propertyName]);
            return 0.0f;
        }

        #endregion

        #region int

        public void SetInt(string propertyName, int value)
        {
            if (varMap.ContainsKey(propertyName))
            {
                varMap[propertyName] = value;
            }
            else
            {
                varMap.Add(propertyName, value);
            }
        }

        public int GetInt(string propertyName)
        {
            // Convert.ToInt32 rounds a stored float to the nearest integer, with halves going to
            // even, so 2.5f gives 2 and 3.5f gives 4.
            if (varMap.ContainsKey(propertyName))
                return Convert.ToInt32(varMap[propertyName]);
            return 0;
        }

        #endregion
    }

}
