/*
 * Edits C# source files in place by rewriting object initializers written as new
 * ClassName(arguments) { Name = value, ... };. The instance SetProperty overloads turn a value
 * into C# text, back up and cache the file on their first edit, and pass the cached text to the
 * static SetProperty. That method replaces or appends one property line in the initializer whose
 * arguments match, or inserts a fresh initializer and retries once. Save writes the cached text
 * back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Diagnostics;

namespace Tools
{
    public class ConstructorWriter
    {
        /// <summary>
        /// Tells the string overload of SetProperty how to turn its value into source text; Exact
        /// and Int insert it unchanged.
        /// </summary>
        public enum ConversionType
        {
            Exact,
            Float,
            String,
            Int,
        }

        /// <summary>
        /// Cuts the length of \bin\x86\Debug off the end of the working directory and uses the rest
        /// as the base for relative source paths.
        /// </summary>
        private static string ProjectDir = Directory.GetCurrentDirectory().Substring(0, Directory.GetCurrentDirectory().Length - @"\bin\x86\Debug".Length);
        private string sourceFile = null;

        private string SourceFilePath;
        private string BackupDir;
        private string fileName;
        private string className;
        private string defaultProperty;
        /// <summary>
        /// When false, edits stay in the cached text until Save is called.
        /// </summary>
        public bool EnableSaving = true;

        public ConstructorWriter(string ClassName, string sourceFilePath, string DefaultValue)
        {
            SourceFilePath = Path.Combine(ProjectDir, sourceFilePath);
            BackupDir = Path.Combine(Path.GetDirectoryName(SourceFilePath), "Backup");
            className = ClassName;
            defaultProperty = DefaultValue;

            // Keeps only the bare name for backup copies: separators become backslashes, the
            // directory part and the extension are dropped, so src/Foo.cs yields Foo.
            fileName = sourceFilePath.Replace('/', '\\');
            int j = fileName.LastIndexOf('\\');
            fileName = fileName.Substring(j + 1);
            int k = fileName.LastIndexOf('.');
            if (k < 0)
                throw new Exception("Filename requirex extension");
            fileName = fileName.Substring(0, k);
        }
        public void Save()
        {
            if (sourceFile != null)
                File.WriteAllText(SourceFilePath, sourceFile);
        }
        public virtual void SetProperty(string comparisonString, string Property, Microsoft.Xna.Framework.Color Value, bool saveOnSuccess = true)
        {
            SetProperty(comparisonString, Property, "new Color(" + Value.R + ", " + Value.G + ", " + Value.B + ", " + Value.A + ")", ConversionType.Exact, saveOnSuccess);
        }
        public virtual void SetProperty(string comparisonString, string Property, float Value, bool saveOnSuccess = true)
        {
            // ToString follows the current culture, so a comma separator is turned into a point:
            // 1.5 becomes 1.5f even where it prints as 1,5.
            SetProperty(comparisonString, Property, Value.ToString().Replace(',', '.') + "f", ConversionType.Exact, saveOnSuccess);
        }
        public virtual void SetProperty(string comparisonstring, string Property, string Value, ConversionType valueType = ConversionType.Exact, bool saveOnSuccess = true)
        {
            switch (valueType)
            {
                case ConversionType.Exact:
                    break;
                case ConversionType.Float:
                    Value = Value.ToString().Replace(',', '.') + "f";
                    break;
                case ConversionType.String:
                    Value = "\"" + Value + "\"";
                    break;
                case ConversionType.Int:
                    break;
                default:
                    throw new ArgumentOutOfRangeException("valueType");
            }

            // Each writer caches the text of its own file. The backup and the read happen only on
            // its first edit.
            if (sourceFile == null)
            {
                if (!Directory.Exists(BackupDir))
                    Directory.CreateDirectory(BackupDir);
                // The backup name carries a timestamp to the second, and an existing copy with the
                // same name is overwritten.
                File.Copy(SourceFilePath, Path.Combine(BackupDir, fileName + " (" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ").cs"), true);
                sourceFile = File.ReadAllText(SourceFilePath);
            }

            // Saves only when the edit succeeded and both saveOnSuccess and EnableSaving allow it;
            // otherwise the change waits in sourceFile.
            if (SetProperty(ref sourceFile, className, comparisonstring, Property, Value, defaultProperty, true) && saveOnSuccess && EnableSaving)
                Save();
        }

        static string lastSub;
        /// <summary>
        /// Works on the text passed by ref and returns true once a value is written. For each new
        /// ClassName( it checks whether the text right after it equals the match plus ), e.g. new
        /// Foo(Kind.A) for the match Kind.A.
        /// </summary>
        public static bool SetProperty(ref string file, string ClassName, string constructorParameterMatch, string PropertyName, string PropertyValue, string DefaultProperty, bool writeDefaultIfNeeded)
        {
            // Ends up at the last prefix found, matching or not, or 0 if there is none; a new
            // initializer goes after the first }; from there.
            int ConstructorIndex = 0;

            constructorParameterMatch = constructorParameterMatch + ")";

            string prefix = "new " + ClassName + "(";

            for (int i = 0; i < file.Length - prefix.Length; i++)
                if (subString(file, i, prefix.Length) == prefix)
                {
                    ConstructorIndex = i;
                    if (subString(file, i + prefix.Length, constructorParameterMatch.Length) == constructorParameterMatch)
                    {
                        // From here the scan walks the initializer body, keeping in EndIndex the
                        // last comma followed by CRLF before the closing };.
                        i += prefix.Length + 1;
                        int EndIndex = 0;
                        for (int j = 0; j < file.Length - i; j++)
                        {
                            if (subString(file, i + j, 3) == ",\r\n")
                                EndIndex = i + j;
                            if (subString(file, i + j, 2) == "};")
                                break;
                            // The + 3 skips " = ". The old value runs up to the last comma on that
                            // line and is replaced in place. Only the whole name before " = " counts,
                            // not a part of a longer name or of the argument text.
                            if (char.IsWhiteSpace(file[i + j - 1]) && subString(file, i + j, PropertyName.Length + 3) == PropertyName + " = ")
                            {
                                // Example: in a line Speed = 2.5f, the old value runs from after
                                // Speed = up to the last comma before the line break, so 2.5f is
                                // swapped for the new text.
                                int endIndex = file.IndexOf("\r\n", i + j);
                                endIndex = file.LastIndexOf(",", endIndex);
                                int startIndex = i + j + PropertyName.Length + 3;
                                subString(file, startIndex, endIndex - startIndex);
                                file = file.Remove(startIndex, endIndex - startIndex);
                                file = file.Insert(startIndex, PropertyValue);
                                return true;
                            }
                        }
                        // The property was not found, so a new line with 16 spaces of indent and a
                        // trailing comma goes right after the last line-ending comma, in the
                        // layout the scan expects.
                        file = file.Insert(EndIndex + 1, "\r\n                " + PropertyName + " = " + PropertyValue + ",");
                        return true;
                    }
                }

            // Adds the initializer after the }; that follows ConstructorIndex, with the default
            // property as its first line, so the retry has a line-ending comma to append after.
            int EndIdx = file.IndexOf("};", ConstructorIndex) + 2;
            file = file.Insert(EndIdx, "\r\n            " + prefix + constructorParameterMatch + "\r\n            {\r\n                " + DefaultProperty + ",\r\n            };");
            // Passing false stops a second round of appending when the recursive call tries again;
            // the match goes back without the ")" that the call adds again.
            if (writeDefaultIfNeeded && SetProperty(ref file, ClassName, constructorParameterMatch.Remove(constructorParameterMatch.Length - 1), PropertyName, PropertyValue, DefaultProperty, false))
                return true;
            else
                return false;
        }
        /// <summary>
        /// This reads the text SetProperty was handed and keeps the piece in lastSub.
        /// </summary>
        private static string subString(string file, int index, int length)
        {
            lastSub = file.Substring(index, length);
            return lastSub;
        }
    }

    /// <summary>
    /// The argument text becomes EnumName.Member, e.g. Kind.Fast.
    /// </summary>
    public class ConstructorEnumWriter<ENUM> : ConstructorWriter
        where ENUM : struct, IComparable
    {
        private string enumName;
        public ConstructorEnumWriter(string ClassName, string EnumName, string sourceFilePath, string DefaultValue)
            : base(ClassName, sourceFilePath, DefaultValue)
        {
            enumName = EnumName;
        }
        /// <summary>
        /// Obsolete as an error, so calls on this type fail to compile; a call through a
        /// ConstructorWriter reference still reaches this empty override and writes nothing.
        /// </summary>
        [Obsolete("Use SetEnumProperty instead", true)]
        public override void SetProperty(string comparisonString, string Property, float Value, bool saveOnSuccess = true)
        {
        }
        [Obsolete("Use SetEnumProperty instead", true)]
        public override void SetProperty(string comparisonstring, string Property, string Value, ConversionType valueType = ConversionType.Exact, bool saveOnSuccess = true)
        {
        }

        public void SetEnumProperty(ENUM enumValue, string Property, float Value, bool saveOnSuccess = true)
        {
            // Going through ToString and the Float conversion gives the same decimal point and f
            // suffix as the base float overload.
            base.SetProperty(enumName + "." + enumValue, Property, Value.ToString(), ConversionType.Float, saveOnSuccess);
        }
        public void SetEnumProperty(ENUM enumValue, string Property, string Value, ConversionType valueType = ConversionType.Exact, bool saveOnSuccess = true)
        {
            base.SetProperty(enumName + "." + enumValue, Property, Value, valueType, saveOnSuccess);
        }
    }
}
