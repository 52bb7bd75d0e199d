/*
 * Components that expose an enum-typed State property; T must be a struct enum.
 */
using System;
using Unity.Entities;

namespace FarmFrenzy.Common
{
    public interface IStateData<T> : IComponentData where T : struct, Enum
    {
        T State { get; set; }
    }
}
