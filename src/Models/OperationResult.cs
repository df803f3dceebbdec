using System;
using System.Net;

namespace Ixdalin.Ams.Api.Models
{
    /// <summary>
    /// Class for the result of a service operation.
    /// </summary>
    public class OperationResult<T> where T : class
    {
        /// <summary>
        /// Gets a value indicating whether the operation was successful.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the operation was successful; otherwise, <c>false</c>.
        /// </value>
        public bool Success => Exception == null && ErrorCode >= 200 && ErrorCode < 300;

        /// <summary>
        /// Holds an HTTP status code despite the name; 200 for success, 400 or above for failures.
        /// </summary>
        public int ErrorCode { get; private set; }

        /// <summary>
        /// Gets the exception.
        /// </summary>
        /// <value>
        /// The exception.
        /// </value>
        public Exception Exception { get; private set; }

        /// <summary>
        /// Gets the entity.
        /// </summary>
        /// <value>The entity.</value>
        public T Entity { get; private set; }

        /// <summary>
        /// Creates a success <see cref="OperationResult{T}"/>.
        /// </summary>
        /// <returns>An instance of <see cref="OperationResult{T}"/>.</returns>
        public static OperationResult<T> SuccessResult(T entity)
        {
            return new OperationResult<T>
            {
                // The service operation was succesful
                ErrorCode = 200,

                // There is no exception
                Exception = null,

                Entity = entity
            };
        }
        /// <summary>
        /// Creates a failure <see cref="OperationResult{T}"/>.
        /// </summary>
        /// <param name="code">The code to return.</param>
        /// <param name="exception">The exception to return.</param>
        /// <returns>An instance of <see cref="OperationResult{T}"/>.</returns>
        public static OperationResult<T> FailureResult(HttpStatusCode code, Exception exception)
        {
            // Rejects codes below 400 so a failure result can never report Success;
            // FailureResult(HttpStatusCode.OK, ...) throws.
            if (code < HttpStatusCode.BadRequest) throw new ArgumentOutOfRangeException(nameof(code));

            return new OperationResult<T>
            {
                ErrorCode = (int)code,

                // Return the exception
                Exception = exception
            };
        }

        /// <summary>
        /// Creates a failure <see cref="OperationResult{T}"/>.
        /// </summary>
        /// <param name="code">The code to return.</param>
        /// <param name="exceptionMessage">The exception message to return in an exception wrapper.</param>
        /// <returns>An instance of <see cref="OperationResult{T}"/>.</returns>
        public static OperationResult<T> FailureResult(HttpStatusCode code, string exceptionMessage = null)
        {
            // A null message leaves Exception null; the result still fails because the code is at
            // least 400.
            return FailureResult(code,
                exceptionMessage != null ? new Exception(exceptionMessage) : null);
        }
    }
}
