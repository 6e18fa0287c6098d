/*
 * Holds the settings of the raw file section named "KISO_GENERAL5" and moves them between typed
 * properties and text lines. Serialize writes a ":"-prefixed header line and then the values under
 * two-digit codes through KisoCommon.SetField. Deserialize reads the same codes back through
 * KisoCommon.FieldsValue. Read builds an instance from a JDTFile.SectionRaw. Write copies the
 * serialized text into a given section, or into a new one appended to the file's RawSections.
 */
using System.Linq;

namespace GARROLIN.JDT
{
    public class SecKISO_GENERAL5 : JDTFile._SecBase
    {
        /// <summary>
        /// The four reduction values have no initializer, so they start at 0.0. The deflection
        /// limits and the deformation factor below start at their listed defaults.
        /// </summary>
        private double 旧ヤング係数の低減値_;

        private double 断面係数の低減値_;

        private double 断面積の低減値_;

        private double 断面2次モーメントの低減値_;

        /// <summary>
        /// Each member group (たる木_母屋, 梁, はね出し_片持ち梁) has four limits: a span value and a cm value
        /// for 長期, then the same pair for 短期. These initial values last only until Deserialize
        /// runs, which passes 0.0 as the fallback for every code.
        /// </summary>
        private double たる木_母屋_長期たわみの許容値_スパン_ = 300.0;

        private double たる木_母屋_長期たわみの許容値_cm_ = 2.0;

        private double たる木_母屋_短期たわみの許容値_スパン_ = 150.0;

        private double たる木_母屋_短期たわみの許容値_cm_ = 4.0;

        private double 梁_長期たわみの許容値_スパン_ = 250.0;

        private double 梁_長期たわみの許容値_cm_ = 2.0;

        private double 梁_短期たわみの許容値_スパン_ = 150.0;

        private double 梁_短期たわみの許容値_cm_ = 4.0;

        private double はね出し_片持ち梁_長期たわみの許容値_スパン_ = 300.0;

        private double はね出し_片持ち梁_長期たわみの許容値_cm_ = 2.0;

        private double はね出し_片持ち梁_短期たわみの許容値_スパン_ = 150.0;

        private double はね出し_片持ち梁_短期たわみの許容値_cm_ = 4.0;

        /// <summary>
        /// Defaults to 2.0 and is written under code "40".
        /// </summary>
        private double 変形増大係数_ = 2.0;

        /// <summary>
        /// Passes the fixed section name "KISO_GENERAL5" to the base, which serialization and Write
        /// depend on.
        /// </summary>
        public SecKISO_GENERAL5(JDTFile jdtFile)
            : base(jdtFile, "KISO_GENERAL5")
        {
        }

        /// <summary>
        /// Every property below follows one pattern: the getter returns the backing field, and the
        /// setter calls SetProperty with the property's own name as text. Keep that text identical
        /// to the property name if either one is renamed.
        /// </summary>
        [KisoProperty(true)]
        public double 旧ヤング係数の低減値
        {
            get => 旧ヤング係数の低減値_;
            set
            {
                SetProperty(ref 旧ヤング係数の低減値_, value, "旧ヤング係数の低減値");
            }
        }

        [KisoProperty(true)]
        public double たる木_母屋_長期たわみの許容値_スパン
        {
            get => たる木_母屋_長期たわみの許容値_スパン_;
            set
            {
                SetProperty(ref たる木_母屋_長期たわみの許容値_スパン_, value, "たる木_母屋_長期たわみの許容値_スパン");
            }
        }

        [KisoProperty(true)]
        public double たる木_母屋_長期たわみの許容値_cm
        {
            get => たる木_母屋_長期たわみの許容値_cm_;
            set
            {
                SetProperty(ref たる木_母屋_長期たわみの許容値_cm_, value, "たる木_母屋_長期たわみの許容値_cm");
            }
        }

        [KisoProperty(true)]
        public double たる木_母屋_短期たわみの許容値_スパン
        {
            get => たる木_母屋_短期たわみの許容値_スパン_;
            set
            {
                SetProperty(ref たる木_母屋_短期たわみの許容値_スパン_, value, "たる木_母屋_短期たわみの許容値_スパン");
            }
        }

        [KisoProperty(true)]
        public double たる木_母屋_短期たわみの許容値_cm
        {
            get => たる木_母屋_短期たわみの許容値_cm_;
            set
            {
                SetProperty(ref たる木_母屋_短期たわみの許容値_cm_, value, "たる木_母屋_短期たわみの許容値_cm");
            }
        }

        [KisoProperty(true)]
        public double 梁_長期たわみの許容値_スパン
        {
            get => 梁_長期たわみの許容値_スパン_;
            set
            {
                SetProperty(ref 梁_長期たわみの許容値_スパン_, value, "梁_長期たわみの許容値_スパン");
            }
        }

        [KisoProperty(true)]
        public double 梁_長期たわみの許容値_cm
        {
            get => 梁_長期たわみの許容値_cm_;
            set
            {
                SetProperty(ref 梁_長期たわみの許容値_cm_, value, "梁_長期たわみの許容値_cm");
            }
        }

        [KisoProperty(true)]
        public double 梁_短期たわみの許容値_スパン
        {
            get => 梁_短期たわみの許容値_スパン_;
            set
            {
                SetProperty(ref 梁_短期たわみの許容値_スパン_, value, "梁_短期たわみの許容値_スパン");
            }
        }

        [KisoProperty(true)]
        public double 梁_短期たわみの許容値_cm
        {
            get => 梁_短期たわみの許容値_cm_;
            set
            {
                SetProperty(ref 梁_短期たわみの許容値_cm_, value, "梁_短期たわみの許容値_cm");
            }
        }

        [KisoProperty(true)]
        public double はね出し_片持ち梁_長期たわみの許容値_スパン
        {
            get => はね出し_片持ち梁_長期たわみの許容値_スパン_;
            set
            {
                SetProperty(ref はね出し_片持ち梁_長期たわみの許容値_スパン_, value, "はね出し_片持ち梁_長期たわみの許容値_スパン");
            }
        }

        [KisoProperty(true)]
        public double はね出し_片持ち梁_長期たわみの許容値_cm
        {
            get => はね出し_片持ち梁_長期たわみの許容値_cm_;
            set
            {
                SetProperty(ref はね出し_片持ち梁_長期たわみの許容値_cm_, value, "はね出し_片持ち梁_長期たわみの許容値_cm");
            }
        }

        [KisoProperty(true)]
        public double はね出し_片持ち梁_短期たわみの許容値_スパン
        {
            get => はね出し_片持ち梁_短期たわみの許容値_スパン_;
            set
            {
                SetProperty(ref はね出し_片持ち梁_短期たわみの許容値_スパン_, value, "はね出し_片持ち梁_短期たわみの許容値_スパン");
            }
        }

        [KisoProperty(true)]
        public double はね出し_片持ち梁_短期たわみの許容値_cm
        {
            get => はね出し_片持ち梁_短期たわみの許容値_cm_;
            set
            {
                SetProperty(ref はね出し_片持ち梁_短期たわみの許容値_cm_, value, "はね出し_片持ち梁_短期たわみの許容値_cm");
            }
        }

        [KisoProperty(true)]
        public double 変形増大係数
        {
            get => 変形増大係数_;
            set
            {
                SetProperty(ref 変形増大係数_, value, "変形増大係数");
            }
        }

        [KisoProperty(true)]
        public double 断面係数の低減値
        {
            get => 断面係数の低減値_;
            set
            {
                SetProperty(ref 断面係数の低減値_, value, "断面係数の低減値");
            }
        }

        [KisoProperty(true)]
        public double 断面積の低減値
        {
            get => 断面積の低減値_;
            set
            {
                SetProperty(ref 断面積の低減値_, value, "断面積の低減値");
            }
        }

        [KisoProperty(true)]
        public double 断面2次モーメントの低減値
        {
            get => 断面2次モーメントの低減値_;
            set
            {
                SetProperty(ref 断面2次モーメントの低減値_, value, "断面2次モーメントの低減値");
            }
        }

        public override System.Collections.Generic.IEnumerable<string> Serialize()
        {
            // The header must be the first element yielded, because Write takes the first element
            // as SectionName and the rest as body lines.
            yield return ":" + Name;
            // Each inner list holds the tokens of one output line. KisoCommon.SetField decides
            // which inner list each code and value pair joins.
            var allField = new System.Collections.Generic.List<System.Collections.Generic.List<string>>();
            // The first digit of each code selects the group: 0 for the first reduction value, 1
            // to 3 for the three member kinds, and 4 for the factor and the remaining reductions.
            // The second digit orders the values within a group. Deserialize must use exactly
            // these codes.
            KisoCommon.SetField(allField, "00", Common.ValueToString(旧ヤング係数の低減値));
            KisoCommon.SetField(allField, "10", Common.ValueToString(たる木_母屋_長期たわみの許容値_スパン));
            KisoCommon.SetField(allField, "11", Common.ValueToString(たる木_母屋_長期たわみの許容値_cm));
            KisoCommon.SetField(allField, "12", Common.ValueToString(たる木_母屋_短期たわみの許容値_スパン));
            KisoCommon.SetField(allField, "13", Common.ValueToString(たる木_母屋_短期たわみの許容値_cm));
            KisoCommon.SetField(allField, "20", Common.ValueToString(梁_長期たわみの許容値_スパン));
            KisoCommon.SetField(allField, "21", Common.ValueToString(梁_長期たわみの許容値_cm));
            KisoCommon.SetField(allField, "22", Common.ValueToString(梁_短期たわみの許容値_スパン));
            KisoCommon.SetField(allField, "23", Common.ValueToString(梁_短期たわみの許容値_cm));
            KisoCommon.SetField(allField, "30", Common.ValueToString(はね出し_片持ち梁_長期たわみの許容値_スパン));
            KisoCommon.SetField(allField, "31", Common.ValueToString(はね出し_片持ち梁_長期たわみの許容値_cm));
            KisoCommon.SetField(allField, "32", Common.ValueToString(はね出し_片持ち梁_短期たわみの許容値_スパン));
            KisoCommon.SetField(allField, "33", Common.ValueToString(はね出し_片持ち梁_短期たわみの許容値_cm));
            KisoCommon.SetField(allField, "40", Common.ValueToString(変形増大係数));
            KisoCommon.SetField(allField, "41", Common.ValueToString(断面係数の低減値));
            KisoCommon.SetField(allField, "42", Common.ValueToString(断面積の低減値));
            KisoCommon.SetField(allField, "43", Common.ValueToString(断面2次モーメントの低減値));
            foreach (var lineFiled in allField)
            {
                // Tokens are joined with single spaces, and a trailing space is always appended to
                // each line.
                yield return string.Join(" ", lineFiled) + " ";
            }
        }

        public override bool Deserialize(System.Collections.Generic.List<string> lines)
        {
            // The base result is ignored, and the fields are then filled regardless of it.
            base.Deserialize(lines);
            // Values are assigned to the backing fields directly, so SetProperty is not called
            // during load.
            旧ヤング係数の低減値_ = KisoCommon.FieldsValue<double>(lines, "00", 0.0);
            たる木_母屋_長期たわみの許容値_スパン_ = KisoCommon.FieldsValue<double>(lines, "10", 0.0);
            たる木_母屋_長期たわみの許容値_cm_ = KisoCommon.FieldsValue<double>(lines, "11", 0.0);
            たる木_母屋_短期たわみの許容値_スパン_ = KisoCommon.FieldsValue<double>(lines, "12", 0.0);
            たる木_母屋_短期たわみの許容値_cm_ = KisoCommon.FieldsValue<double>(lines, "13", 0.0);
            梁_長期たわみの許容値_スパン_ = KisoCommon.FieldsValue<double>(lines, "20", 0.0);
            梁_長期たわみの許容値_cm_ = KisoCommon.FieldsValue<double>(lines, "21", 0.0);
            梁_短期たわみの許容値_スパン_ = KisoCommon.FieldsValue<double>(lines, "22", 0.0);
            梁_短期たわみの許容値_cm_ = KisoCommon.FieldsValue<double>(lines, "23", 0.0);
            はね出し_片持ち梁_長期たわみの許容値_スパン_ = KisoCommon.FieldsValue<double>(lines, "30", 0.0);
            はね出し_片持ち梁_長期たわみの許容値_cm_ = KisoCommon.FieldsValue<double>(lines, "31", 0.0);
            はね出し_片持ち梁_短期たわみの許容値_スパン_ = KisoCommon.FieldsValue<double>(lines, "32", 0.0);
            はね出し_片持ち梁_短期たわみの許容値_cm_ = KisoCommon.FieldsValue<double>(lines, "33", 0.0);
            変形増大係数_ = KisoCommon.FieldsValue<double>(lines, "40", 0.0);
            断面係数の低減値_ = KisoCommon.FieldsValue<double>(lines, "41", 0.0);
            断面積の低減値_ = KisoCommon.FieldsValue<double>(lines, "42", 0.0);
            断面2次モーメントの低減値_ = KisoCommon.FieldsValue<double>(lines, "43", 0.0);
            // Returns true unconditionally, even when codes are missing and fall back to 0.0.
            return true;
        }

        public static SecKISO_GENERAL5 Read(JDTFile jdtFile, JDTFile.SectionRaw section)
        {
            var data = new SecKISO_GENERAL5(jdtFile);
            // With a null section, nothing is parsed and the instance keeps its field initializers
            // (for example, 梁_長期 span 250.0).
            if (section != null)
            {
                data.Deserialize(section.strLines);
            }
            return data;
        }

        public bool Write(JDTFile.SectionRaw section)
        {
            // When no section is supplied, one is created and registered before it is filled. The
            // caller's variable is not updated, so the new section is reachable only through
            // jdtFile.RawSections.
            if (section == null)
            {
                section = new JDTFile.SectionRaw();
                section = new JDTFile.SectionRaw();
                // The sequence number is one past the current count; with 4 existing sections, the
                // new one gets iSeq 5.
                section.iSeq = jdtFile.RawSections.Count() + 1;
                jdtFile.RawSections.Add(section);
            }
            // Serialize is enumerated twice here, and each pass rebuilds the lines from the
            // current property values. The first element becomes the name, and the remaining
            // elements become strLines.
            section.SectionName = Serialize().First();
            section.strLines = Serialize().Skip(1).ToList();
            return true;
        }
    }
}
