/*
 * Holds reflection data for one class in hashtables keyed by member, plus structs that pair
 * MethodInfo or ConstructorInfo with their parameter lists.
 */
using System;
using Dbasic;
using Dbasic.Controls;
using QuaneniaSoftware.SyntaxEditor;
using System.Collections;
using System.Reflection;
using System.Reflection.Emit;

namespace Dbasic.Other
{
	public class CClassInfo
	{
		/// <summary>
		/// The initial capacity of 2 is only a sizing hint, and these tables still grow as entries
		/// are added.
		/// </summary>
		public Hashtable htConstructors = new Hashtable(2);
		public Hashtable htMethods = new Hashtable();
		public Hashtable htFields = new Hashtable(2);
		public Hashtable htEvents = new Hashtable(2);
		public Hashtable htProperties = new Hashtable(2);

		public CClassInfo()
		{}
	}

	public struct SMethodInfo
	{
		public System.Type ReturnType;
		public ArrayList alParameters;
		public MethodInfo methodInfo;
	
		public SMethodInfo(System.Type returnType, MethodInfo m)
		{
			// The parameter list starts empty and is filled by the caller; because the struct
			// holds an ArrayList reference, copies of the struct share the same list.
			alParameters = new ArrayList();
			ReturnType = returnType;
			methodInfo = m;
		}
	}

	public struct SConstructInfo
	{
		public ArrayList alParameters;
		public ConstructorInfo constructInfo;

		public SConstructInfo(ConstructorInfo c)
		{
			// The list starts empty, and struct copies share it in the same way.
			alParameters = new ArrayList();
			constructInfo = c;
		}
	}
}
