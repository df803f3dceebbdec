/*
 * Runs every FluentValidation validator registered for a MediatR request before its handler, and
 * throws if any of them reports an error.
 */
using Ixdalin.Ams.Api.Models;
using FluentValidation;
using MediatR;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.Ams.Api.Application.Behaviors
{
	public class ValidatorBehavior<TRequest, TResponse> : IPipelineBehavior<TRequest, TResponse>
	{
		private readonly IValidator<TRequest>[] _validators;
		public ValidatorBehavior(IValidator<TRequest>[] validators) => _validators = validators;

		public async Task<TResponse> Handle(TRequest request, CancellationToken cancellationToken, RequestHandlerDelegate<TResponse> next)
		{
			// Errors from all validators go into one list, so a single exception carries every
			// error rather than only the first.
			var failures =
				_validators
					.Select(validator => validator.ValidateAsync(request).GetAwaiter().GetResult())
					.SelectMany(result => result.Errors)
					.Where(error => error != null)
					.ToList();

			// With no validators or no errors the list is empty, and next() runs the handler.
			if (failures.Count > 0)
			{
				// The failures travel as the inner ValidationException, and the outer message
				// names the request type.
				throw new AmsApiException($"Command Validation Errors for type {typeof(TRequest).Name}", new ValidationException("Validation exception", failures));
			}

			return await next();
		}
	}
}
