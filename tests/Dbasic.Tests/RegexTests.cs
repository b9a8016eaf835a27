using Xunit;

namespace Dbasic.Tests
{
	public class RegexTests
	{
		[Fact]
		public void MatchesGroupsStepsAndReplaces()
		{
			global::Regex.Regex rx = new global::Regex.Regex(@"(\d+)-(\d+)");
			Assert.True(rx.IsMatch("a 12-34 b 5-6"));
			Assert.Equal("a 34-12 b 6-5", rx.Replace("a 12-34 b 5-6", "$2-$1"));
			global::Regex.Match m = new global::Regex.Match();
			m.Value = rx.Match("a 12-34 b 5-6");
			Assert.Equal("12-34", m.String);
			Assert.Equal("34", m.GetGroup(2));
			Assert.Equal("", m.GetGroup(7));
			m.Value = m.NextMatch();
			Assert.Equal("5-6", m.String);
			Assert.Equal(10, m.Index);
			m.Value = m.NextMatch();
			Assert.False(m.Success);
		}
	}
}
