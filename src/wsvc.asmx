<%@ WebService Language="C#" Class="wsvc" %>
