/*
 * Runs short BASIC programs through BasicProgram.Run and compares what they write to out.txt. They
 * cover controls and collections made at run time, and a minus sign right after an operator.
 */
using Xunit;

namespace Dbasic.Tests
{
	public class KeywordTests
	{
		[Fact]
		public void ControlsMadeAtRunTimeRaiseEventsWithTheirSender()
		{
			string result = BasicProgram.Run("Sub Globals\n\tDim names(0)\nEnd Sub\n\nSub App_Start\n" +
				"\tAddForm(\"Frm\", \"Runtime\")\n\tAddPanel(\"Frm\", \"Pnl\", 0, 0, 100, 100)\n\tAddButton(\"Pnl\", \"Btn\", 10, 10, 60, 20, \"B\")\n" +
				"\tAddLabel(\"Frm\", \"Lbl\", 10, 120, 60, 20, \"L\")\n\tAddTimer(\"Tmr\")\n\tAddEvent(\"Tmr\", Tick, \"Ticked\")\n" +
				"\tFrm.Show\n\tTmr.Interval = 10\n\tTmr.Enabled = True\nEnd Sub\n\nSub Ticked\n\tTmr.Enabled = False\n" +
				"\tnames() = GetControls(\"Frm\")\n\tControl(\"Btn\").Text = \"C\"\n\tFileOpen(c1, \"out.txt\", cWrite)\n" +
				"\tFileWrite(c1, Sender & \"|\" & SenderFullName & \"|\" & names(0) & \",\" & names(1) & \"|\" & Btn.Text & ControlType(\"Pnl\"))\n" +
				"\tFileClose(c1)\n\tAppClose\nEnd Sub\n");
			// Sender and SenderFullName give the timer in lower case, and GetControls lists Frm's
			// panel and label first. Btn.Text, now C, is joined straight to ControlType, giving
			// CPanel.
			Assert.Equal("tmr|main.tmr|main.pnl,main.lbl|CPanel\n", result);
		}

		[Fact]
		public void ArrayListHashtableAndStackMadeAtRunTime()
		{
			string result = BasicProgram.Run("Sub Globals\nEnd Sub\n\nSub App_Start\n" +
				"\tAddArrayList(\"al\")\n\tal.Add(\"b\") : al.Add(\"a\") : al.Insert(0, \"c\")\n\tal.Sort(cCaseSensitive)\n" +
				"\tAddHashtable(\"ht\")\n\tht.Add(\"k1\", \"v1\") : ht.Add(\"k2\", \"v2\")\n\tht.AddOrUpdate(\"k1\", \"new\")\n" +
				"\tAddStack(\"st\")\n\tst.Push(\"x\") : st.Push(\"y\")\n\tFileOpen(c1, \"out.txt\", cWrite)\n" +
				"\tFileWrite(c1, al.Item(0) & al.IndexOf(\"c\") & al.Count)\n\tFileWrite(c1, ht.Item(\"k1\") & ht.GetKey(1) & ht.Contains(\"k3\") & ht.Count)\n" +
				"\tFileWrite(c1, st.Pop & st.Peek & st.Count)\n\tFileClose(c1)\nEnd Sub\n");
			// c, b, a sorts to a, b, c: item a, index 2, count 3. k1 is updated to new, key 1 is
			// k2, there is no k3, and two keys remain. Pop gives y, Peek x, and one is left.
			Assert.Equal("a23\nnewk2false2\nyx1\n", result);
		}

		[Fact]
		public void MinusSignAfterAnOperator()
		{
			string result = BasicProgram.Run("Sub Globals\nEnd Sub\n\nSub App_Start\n\tFileOpen(c1, \"out.txt\", cWrite)\n" +
				"\tFileWrite(c1, 2 * -3 & \"|\" & 5 - -1 & \"|\" & \"q\" & -1)\n\tFileClose(c1)\nEnd Sub\n");
			// 2 * -3 = -6, 5 - -1 = 6, and -1 joined to q gives q-1.
			Assert.Equal("-6|6|q-1\n", result);
		}
	}
}
