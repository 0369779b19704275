// Stand-in for the maker's common library: the result every service call returns.
namespace DaldeZoCore.Common.Models
{
    /// <summary>
    /// Whether a call succeeded, with its messages.
    /// </summary>
    public interface IResult
    {
        List<string> Messages { get; set; }
        bool Succeeded { get; set; }
    }

    /// <summary>
    /// A result that carries data. Covariant, so a result of a list reads as a result of a sequence.
    /// </summary>
    public interface IResult<out T> : IResult
    {
        T Data { get; }
    }

    public class Result : IResult
    {
        public List<string> Messages { get; set; } = new List<string>();
        public bool Succeeded { get; set; }

        public static Result Success()
        {
            return new Result { Succeeded = true };
        }

        public static Result Success(string message)
        {
            return new Result { Succeeded = true, Messages = new List<string> { message } };
        }

        public static Result Fail()
        {
            return new Result { Succeeded = false };
        }

        public static Result Fail(string message)
        {
            return new Result { Succeeded = false, Messages = new List<string> { message } };
        }

        public static Result Fail(List<string> messages)
        {
            return new Result { Succeeded = false, Messages = messages ?? new List<string>() };
        }
    }

    public class Result<T> : Result, IResult<T>
    {
        public T Data { get; set; }

        public static new Result<T> Success()
        {
            return new Result<T> { Succeeded = true };
        }

        public static Result<T> Success(T data)
        {
            return new Result<T> { Succeeded = true, Data = data };
        }

        public static Result<T> Success(T data, string message)
        {
            return new Result<T> { Succeeded = true, Data = data, Messages = new List<string> { message } };
        }

        public static new Result<T> Fail()
        {
            return new Result<T> { Succeeded = false };
        }

        public static new Result<T> Fail(string message)
        {
            return new Result<T> { Succeeded = false, Messages = new List<string> { message } };
        }

        public static new Result<T> Fail(List<string> messages)
        {
            return new Result<T> { Succeeded = false, Messages = messages ?? new List<string>() };
        }
    }
}
