// The core model's names are used bare all over the plug-in.
global using BCF_DOTNET;
