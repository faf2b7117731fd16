/*
 * Declares an offers manager type that holds no state and has only an empty parameterless
 * constructor, so creating one has no effect.
 */
using System.Linq.Expressions;
using System.Net.Http;
using System.Resources;
using Newtonsoft.Json;
using AlroNia.Core.Configuration;
using AlroNia.Core.Data;
using AlroNia.Core.Repositories;
using AlroNia.Core.Services;
using AlroNia.Core.Web;
using AlroNia.Core.Helpers;

namespace AlroNia.Core.Managers
{
	public class OffersManager
	{
		public OffersManager ()
		{
		}
	}
}
