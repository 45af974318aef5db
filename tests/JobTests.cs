using quavoRa;
using Xunit;

namespace quavoRa.Tests
{
	public class JobTests
	{
		[Fact]
		public void StartWithNoServerShowsNoInternetPage ()
		{
			Assert.IsType<NoInternetPage> (Phone.Launch ());
		}
	}
}
