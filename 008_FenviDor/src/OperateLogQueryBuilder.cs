/*
 * Turns an operation log query model into an OperateLogCommand, returning null when the search
 * function is off. Otherwise the query type decides whether query flags are OR-ed in or a
 * register-control address binding is made. Trigger-bit and search-register bindings are then
 * built from the four arguments of the build context's service container.
 */
using System;
using Addressing;
using BindingSourceModels;
using BuildContextModels;
using FenviDor.Hmi.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Query;

/// <summary>
///     Builds the runtime command for the query settings of an operation log part.
/// </summary>
internal static class OperateLogQueryBuilder
{
    public static OperateLogCommand BuildOperateLogQuery(this object model, object context)
    {
        // The casts throw if model is not an OperateLogQueryModel or context is not a BuildContext
        // whose Services is a ServiceContainer.
        var query = (OperateLogQueryModel)model;
        if (!query.UseSearchFunction)
        {
            // Null means no command at all, so callers must check for it.
            return null;
        }

        var command = new OperateLogCommand();
        var services = (ServiceContainer)((BuildContext)context).Services;

        switch (query.QueryType)
        {
            case OperateLogQueryType.All:
                // OR-ing zero leaves the flags unchanged, so All adds no flag bits.
                command.QueryFlags |= 0u;
                break;
            case OperateLogQueryType.ByUser:
                command.QueryFlags |= 1u;
                break;
            case OperateLogQueryType.ByGroup:
                command.QueryFlags |= 2u;
                break;
            case OperateLogQueryType.ByUserAndGroup:
                // 3 is the user value 1 combined with the group value 2.
                command.QueryFlags |= 3u;
                break;
            // This type adds no flag bits and only adds the register-control binding.
            case OperateLogQueryType.ByRegisterControl:
                command.RegisterControlBinding = AddressBindingFactory.CreateQueryBinding(
                    query.RegisterControlAddress,
                    services.ArgumentOne,
                    services.ArgumentTwo,
                    services.ArgumentThree,
                    services.ArgumentFour);
                break;
            default:
                // Any other value, such as an integer cast to the enum, stops the build, and the
                // message ends with that value.
                throw new InvalidOperationException("查询功能数据异常:" + query.QueryType.ToString());
        }

        // Both bindings below are made for every query type that reaches here.
        command.TriggerBitBinding = AddressBindingFactory.CreateQueryBinding(
            query.TriggerBitAddress,
            services.ArgumentOne,
            services.ArgumentTwo,
            services.ArgumentThree,
            services.ArgumentFour);

        command.SearchRegisterBinding = AddressBindingFactory.CreateQueryBinding(
            query.SearchRegisterAddress,
            services.ArgumentOne,
            services.ArgumentTwo,
            services.ArgumentThree,
            services.ArgumentFour);

        return command;
    }
}
