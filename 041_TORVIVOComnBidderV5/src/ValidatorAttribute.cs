/*
 * Defines concrete validators that rule strings refer to by class name. ValidateHelper finds them
 * by scanning exported types, so renaming a class breaks every rule that lists it. Each class
 * fixes its limits in its constructor, on top of a base validator: maximum length, unsigned
 * integer digits, integer and fractional digits, or a lower bound against 0. The last class checks
 * that a guarantee document has been imported. One class exists per limit because a rule can only
 * name a validator; it cannot pass arguments to it.
 */
using System;
using TORVIVO.Framework;

namespace TORVIVO.ComnBidderV5 {
  /// <summary>
  /// Rule key "MaxLength6" selects this class, and the other MaxLengthN classes follow the same
  /// pattern with N as the limit. The limit is given both to the base constructor and to MaxLength.
  /// Whether a Chinese character counts as one or two is copied from
  /// ValidateHelper.IsChineseTwoChar before each check.
  /// </summary>
  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
  public class MaxLength6 : MaxLengthAttribute {
    public MaxLength6() : base(6) {
      MaxLength = 6;
    }
  }
  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
  public class MaxLength10 : MaxLengthAttribute {
    public MaxLength10() : base(10) {
      MaxLength = 10;
    }
  }
  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
  public class MaxLength16 : MaxLengthAttribute {
    public MaxLength16() : base(16) {
      MaxLength = 16;
    }
  }
  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
  public class MaxLength20 : MaxLengthAttribute {
    public MaxLength20() : base(20) {
      MaxLength = 20;
    }
  }
  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
  public class MaxLength200 : MaxLengthAttribute {
    public MaxLength200() : base(200) {
      MaxLength = 200;
    }
  }
  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
  public class MaxLength30 : MaxLengthAttribute {
    public MaxLength30() : base(30) {
      MaxLength = 30;
    }
  }
  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
  public class MaxLength40 : MaxLengthAttribute {
    public MaxLength40() : base(40) {
      MaxLength = 40;
    }
  }
  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
  public class MaxLength2000 : MaxLengthAttribute {
    public MaxLength2000() : base(2000) {
      MaxLength = 2000;
    }
  }

  //整数
  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
  public class Int1 : IntegerNumAttribute {
    /// <summary>
    /// The IntN classes differ only in IntegerPart; the digit check itself is done by
    /// IntegerNumAttribute.
    /// </summary>
    public Int1() {
      Signed = false;//不能为负数
      IntegerPart = 1;//1位
    }
  }

  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
  public class Int2 : IntegerNumAttribute {
    public Int2() {
      Signed = false;//不能为负数
      IntegerPart = 2;//2位
    }
  }
  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
  public class Int3 : IntegerNumAttribute {
    public Int3() {
      Signed = false;//不能为负数
      IntegerPart = 3;//3位
    }
  }
  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
  public class Int5 : IntegerNumAttribute {
    public Int5() {
      Signed = false;//不能为负数
      IntegerPart = 5;//5位
    }
  }
  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
  public class Int6 : IntegerNumAttribute {
    public Int6() {
      Signed = false;//不能为负数
      IntegerPart = 6;//6位
    }
  }
  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
  public class Int9 : IntegerNumAttribute {
    public Int9() {
      Signed = false;//不能为负数
      IntegerPart = 9;//9位，最大999,999,999
    }
  }
  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
  public class Int10 : IntegerNumAttribute {
    public Int10() {
      Signed = false;//不能为负数
      IntegerPart = 10;//10位
    }
  }
  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
  public class Int13 : IntegerNumAttribute {
    public Int13() {
      Signed = false;//不能为负数
      IntegerPart = 13;//13位
    }
  }
  //13位整数
  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
  public class Decimal13 : DecimalNumAttribute {
    /// <summary>
    /// DecimalPart 0 means no fractional digits. Decimal13_3 allows three and Decimal13_maxDec
    /// allows any number.
    /// </summary>
    public Decimal13() {
      Signed = false;//不能为负数
      IntegerPart = 13;//最大9,999,999,999,999
      DecimalPart = 0;
    }
  }
  //13位整数,3位小数
  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
  public class Decimal13_3 : DecimalNumAttribute {
    public Decimal13_3() {
      Signed = false;//不能为负数
      IntegerPart = 13;//最大9,999,999,999,999
      DecimalPart = 3;//小数位
    }
  }
  //13位整数,无限制小数
  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
  public class Decimal13_maxDec : DecimalNumAttribute {
    public Decimal13_maxDec() {
      Signed = false;//不能为负数
      IntegerPart = 13;//最大9,999,999,999,999
      DecimalPart = int.MaxValue;//不限制小数位个数
    }
  }

  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
  public class GreaterEqual0 : CompareAttribute {
    /// <summary>
    /// This sets only GreaterEqual, while GreaterThan0 sets only GreaterThan, each to 0. The
    /// comparison itself is done in CompareAttribute.
    /// </summary>
    public GreaterEqual0() {
      GreaterEqual = 0;
    }
  }

  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
  public class GreaterThan0 : CompareAttribute {
    public GreaterThan0() {
      GreaterThan = 0;
    }
  }

  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
  public class GuaranteePaymentDocumentExists : ValidatorAttribute {
    public override int Order => 1100;

    public override string Validate(object value) {
      // The check applies only when 保证金类型 is exactly "保函"; for any other type, every value passes.
      if (DataModel<DModel>.Current.保证金类型 != "保函") return string.Empty;
      var val = value.ToSafeString();
      // A null, empty or whitespace value fails. A set ErrorMsg replaces the default text in both
      // failure cases.
      if (string.IsNullOrEmpty(val) || string.IsNullOrEmpty(val.Trim())) {
        return ErrorMsg ?? "不能为空，请导入";
      }
      else if (!System.IO.File.Exists(System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, val))) return ErrorMsg ?? "文件不存在，请导入";
      return string.Empty;
    }
  }

}
