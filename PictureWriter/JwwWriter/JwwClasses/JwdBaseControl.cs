/*
 * Generic base for the record classes, where T is the deriving type itself. It supplies a
 * reflection-based deep copy and the enumerable contract that subclasses fill with their ordered
 * name and byte pairs. Copy walks the public fields of T and rebuilds arrays of rank one or two
 * element by element. It hands each class-typed value to BaseCopy, which recurses into Copy for
 * objects deriving directly from JwdBaseControl<>. The base GetEnumerator throws
 * NotSupportedException, so a subclass must override it before it can be enumerated.
 */
using System.Collections.Generic;
using System.Reflection;

namespace PictureWriter.JwwWriter.JwwClasses
{
    internal class JwdBaseControl<T> : IEnumerable<KeyValuePair<string, object>>
    {
        /// <summary>
        /// Dat のベースになるクラスデータを複製する
        /// </summary>
        /// <typeparam name="T">テンプレートのクラス</typeparam>
        /// <returns>複製されたデータ</returns>
        public T Copy()
        {
            // GetFields() returns T's public fields, including inherited ones, and
            // Activator.CreateInstance needs a public parameterless constructor on T. Array fields
            // must be non-null, because aryVal.Length is read without a check.
            FieldInfo[] fieldInfos = typeof(T).GetFields();
            T dReturn = (T)System.Activator.CreateInstance(typeof(T));

            foreach (FieldInfo fieldInfo in fieldInfos)
            {
                object val = fieldInfo.GetValue(this);
                if (fieldInfo.FieldType.IsArray)
                {
                    System.Array aryVal = val as System.Array;
                    if (fieldInfo.FieldType.GetArrayRank() == 1)
                    {
                        System.Array newAry = System.Array.CreateInstance(fieldInfo.FieldType.GetElementType(), aryVal.Length);
                        for (int i = 0; i < aryVal.Length; i++)
                        {
                            object val2 = aryVal.GetValue(i);
                            if (val2 != null && val2.GetType().IsClass)
                            {
                                val2 = BaseCopy(val2);
                            }
                            newAry.SetValue(val2, i);
                        }
                        val = newAry;
                    }
                    else
                    {
                        // The only other rank used by JwdHeader is two, so [i,j] is copied into a
                        // new array with the same two lengths.
                        System.Array newAry = System.Array.CreateInstance(fieldInfo.FieldType.GetElementType(), aryVal.GetLength(0), aryVal.GetLength(1));

                        for (int i = 0; i < aryVal.GetLength(0); i++)
                        {
                            for (int j = 0; j < aryVal.GetLength(1); j++)
                            {
                                object val2 = aryVal.GetValue(i, j);
                                if (val2 != null && val2.GetType().IsClass)
                                {
                                    val2 = BaseCopy(val2);
                                }
                                newAry.SetValue(val2, i, j);
                            }
                        }
                        val = newAry;
                    }
                }

                // Rebuilt arrays and strings also reach this step. BaseCopy returns them unchanged
                // because their base type is not generic, so string contents stay shared.
                if ((val != null) && val.GetType().IsClass)
                {
                    val = BaseCopy(val);
                }
                fieldInfo.SetValue(dReturn, val);
            }

            return dReturn;
        }

        /// <summary>
        /// Copies val only when its direct base type is JwdBaseControl&lt;X&gt;, by invoking that
        /// class's Copy through reflection; for example, a CData element comes back as a new CData.
        /// Any other object, including deeper subclasses, comes back as the same reference.
        /// </summary>
        private object BaseCopy(object val)
        {
            System.Type type = typeof(JwdBaseControl<>);
            System.Type type2 = val.GetType().BaseType;
            if (type2.IsGenericType && type2.Name.StartsWith(type.Name))
            {
                System.Type[] pTypes = type2.GetGenericArguments();
                System.Type type3 = typeof(JwdBaseControl<>).MakeGenericType(pTypes);
                if (type2 == type3)
                {
                    val = type3.GetMethod("Copy").Invoke(val, null);
                }
            }
            return val;
        }

        #region IEnumerable<KeyValuePair<string,object>> メンバ

        public virtual IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            throw new System.NotSupportedException();
        }

        #endregion

        #region IEnumerable メンバ

        /// <summary>
        /// Forwards the non-generic enumerator to the virtual one, so iterating through either
        /// interface reaches the subclass override.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion
    }
}
