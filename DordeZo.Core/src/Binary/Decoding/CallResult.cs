using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using App.Strings;

namespace Binary.Decoding;

/// <summary>Holds a status as a value.</summary>
/// <param name="code">The return code.</param>
/// <param name="isSuccess">True iff indicating success such that this status should NOT indicate an error.</param>
public readonly struct CallResult(ReturnCode code, bool isSuccess) : IEquatable<CallResult> {
  /// <summary>
  /// With init, a `with` expression can change Code or IsSuccess on its own, so the two are not
  /// kept in step.
  /// </summary>
  public ReturnCode Code { get; init; } = code;
  public bool IsSuccess { get; init; } = isSuccess;

  public static CallResult Success() => new(ReturnCode.NoError, true);

  /// <summary>Makes a result that holds an error status.</summary>
  public static CallResult Failure(ReturnCode code) => new(code, false);

  public void EnsureSuccess(string message = "") {
    // default(CallResult) has IsSuccess false, so an uninitialised result counts as a failure
    // here.
    if (!IsSuccess) throw new OutcomeException(Code, message);
  }


  // --- C# struct boilerplate

  public override string ToString() {
    StringBuilder b = new();
    b.Append(StringCache.CachedString569());
    b.Append(StringCache.CachedString570());
    // Append always returns true, so a space always comes before the closing brace.
    if (Append(b)) b.Append(' ');
    b.Append('}');
    return b.ToString();
  }

  bool Append(StringBuilder b) {
    b.Append(StringCache.CachedString571());
    b.Append(Code.ToString());
    b.Append(StringCache.CachedString572());
    b.Append(IsSuccess.ToString());
    return true;
  }

  public static bool operator !=(CallResult a, CallResult b) => !(a == b);

  public static bool operator ==(CallResult a, CallResult b) => a.Equals(b);

  public override int GetHashCode()
    => (EqualityComparer<ReturnCode>.Default.GetHashCode(Code) * -1521134295) +
       EqualityComparer<bool>.Default.GetHashCode(IsSuccess);

  public override bool Equals(object? obj) => obj is CallResult other && Equals(other);

  /// <summary>
  /// Both code and flag must match, so Failure(ReturnCode.NoError) does not equal Success().
  /// </summary>
  public bool Equals(CallResult other)
    => EqualityComparer<ReturnCode>.Default.Equals(Code, other.Code) &&
       EqualityComparer<bool>.Default.Equals(IsSuccess, other.IsSuccess);

  public void Deconstruct(out ReturnCode code, out bool isSuccess) => (code, isSuccess) = (Code, IsSuccess);
}

/// <summary>Holds both status and successful value.</summary>
public readonly struct J2534Result<T>(ReturnCode code, bool isSuccess, T value) : IEquatable<J2534Result<T>> {
  public ReturnCode Code { get; init; } = code;
  public bool IsSuccess { get; init; } = isSuccess;

  public T Value { get; init; } = value;

  /// <summary><see cref="CallResult"/> with a value T.</summary>
  public static J2534Result<T> Success(T v) => new(ReturnCode.NoError, true, v);

  /// <summary><see cref="CallResult"/> with a value in error.</summary>
  public static J2534Result<T> Failure(ReturnCode code) => new(code, false, default!);

  public T GetValueOrThrow(
    string message = "") {
    // A success whose Value is null still throws, with Code left as NoError. For a non-nullable value
    // type T the null test is always false, so only the flag counts.
    if (!IsSuccess || null == Value) throw new OutcomeException(Code, message);
    return Value;
  }


  // --- C# struct boilerplate

  public override string ToString() {
    StringBuilder b = new();
    b.Append(StringCache.CachedString569());
    b.Append(StringCache.CachedString570());
    if (Append(b)) b.Append(' ');
    b.Append('}');
    return b.ToString();
  }

  bool Append(StringBuilder b) {
    b.Append(StringCache.CachedString571());
    b.Append(Code.ToString());
    b.Append(StringCache.CachedString572());
    b.Append(IsSuccess.ToString());
    b.Append(StringCache.CachedString573());
    // A null Value appends nothing.
    b.Append(Value);
    return true;
  }

  public static bool operator !=(J2534Result<T> a, J2534Result<T> b) => !(a == b);

  public static bool operator ==(J2534Result<T> a, J2534Result<T> b) => a.Equals(b);

  /// <summary>
  /// The products may overflow; they wrap under the default unchecked arithmetic.
  /// </summary>
  public override int GetHashCode()
    => (((EqualityComparer<ReturnCode>.Default.GetHashCode(Code) * -1521134295) +
         EqualityComparer<bool>.Default.GetHashCode(IsSuccess)) * -1521134295) +
       EqualityComparer<T>.Default.GetHashCode(Value!);

  public override bool Equals(object? obj) => obj is J2534Result<T> other && Equals(other);

  /// <summary>
  /// For reference types without their own equality, Value is compared by reference.
  /// </summary>
  public bool Equals(J2534Result<T> other)
    => EqualityComparer<ReturnCode>.Default.Equals(Code, other.Code) &&
       EqualityComparer<bool>.Default.Equals(IsSuccess, other.IsSuccess) &&
       EqualityComparer<T>.Default.Equals(Value, other.Value);

  public void Deconstruct(out ReturnCode code, out bool isSuccess, out T value) => (code, isSuccess, value) = (Code, IsSuccess, Value);
}
