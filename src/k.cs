/*
 * Declares k, an empty class with no members.
 */
using UnityEngine;

class k
{
}
